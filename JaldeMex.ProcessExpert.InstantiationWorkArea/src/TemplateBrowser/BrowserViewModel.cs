namespace JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Browser of the template repository in the instantiation work areas: a tree of its folders
    /// and templates (and a grid of the templates) whose rows are built by the frame's view model
    /// factory.
    /// </summary>
    public class BrowserViewModel : ItemsBrowser<Group>
    {
        public BrowserViewModel(IViewFrame frame)
            : base(frame)
        {
            RootCreator = CreateRootViewModel;
        }

        /// <summary>
        /// Gets or sets the text the search box shows while empty.
        /// </summary>
        public string SearchBackgroundString { get; set; }

        /// <summary>
        /// Loads the browser from the root the query answers.
        /// </summary>
        public void LoadData(QueryInfo query, object context)
        {
            Frame.DomainObjectService.ExecuteQuery(query).ProceedWith(
                (Result result) => LoadItem(((ResultObject<Root>)result).Result));
        }

        /// <inheritdoc />
        public override string GetColumnMappingFromBinding(string bindingMember)
        {
            return bindingMember;
        }

        private ILazyParentViewModel CreateRootViewModel(Group root)
        {
            var context = new LazyItemWithParentViewModelContext { Model = root, ViewFrame = Frame };
            var info = new TemplateBrowserLazyItemConstructionInfo { LazyViewModelContextWithParent = context, MainController = this };
            return Frame.ViewModelFactory.CreateViewModel<ILazyParentViewModel, object>(root, Frame, context, info);
        }
    }
}
