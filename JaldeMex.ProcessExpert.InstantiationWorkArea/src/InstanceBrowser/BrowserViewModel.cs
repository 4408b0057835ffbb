namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using System.Collections.Generic;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;

    /// <summary>
    /// Browser of the instances of an application: a tree of its folders and instances (and a grid
    /// of the instances) whose rows are built lazily by the frame's view model factory.
    /// </summary>
    public class BrowserViewModel : ItemsBrowser<Folder>, IDragHandler, IDragSource
    {
        private object loadContext;

        public BrowserViewModel(IViewFrame frame, Dictionary<int, PhysicalModelLevel> userLevelSettings, int initFolderHierarchy)
            : base(frame)
        {
            UserLevelSettings = userLevelSettings;
            InitFolderHierarchy = initFolderHierarchy;
            RootCreator = CreateRootViewModel;
        }

        public BrowserViewModel(IViewFrame frame)
            : this(frame, null, 0)
        {
        }

        /// <summary>
        /// Gets the user's level settings: hierarchy level to physical model level.
        /// </summary>
        public Dictionary<int, PhysicalModelLevel> UserLevelSettings { get; private set; }

        /// <summary>
        /// Gets the hierarchy level of the browser's root folder.
        /// </summary>
        public int InitFolderHierarchy { get; private set; }

        /// <summary>
        /// Builds the row of a folder or an instance of the browser.
        /// </summary>
        public static ILazyItemViewModel CreateLazyViewModel(object model, InstanceBrowserLazyItemConstructionInfo lazyItemConstructionInfo)
        {
            if (model is Folder)
            {
                return new LazyFolderViewModel(lazyItemConstructionInfo);
            }

            return new LazyInstanceViewModel(lazyItemConstructionInfo);
        }

        /// <summary>
        /// Loads the browser from the root folder the query answers.
        /// </summary>
        public void LoadData<TRoot>(QueryInfo query, object context) where TRoot : Folder
        {
            this.loadContext = context;
            Frame.DomainObjectService.ExecuteQuery(query).ProceedWith(
                (Result result) => LoadItem(((ResultObject<TRoot>)result).Result));
        }

        /// <summary>
        /// Loads the browser from the given root folder.
        /// </summary>
        public void LoadData(Folder root, object context)
        {
            this.loadContext = context;
            LoadItem(root);
        }

        /// <inheritdoc />
        public override string GetColumnMappingFromBinding(string bindingMember)
        {
            return bindingMember;
        }

        /// <summary>
        /// Decides whether a drag may start: the rows may be dragged once the browser has loaded.
        /// </summary>
        public virtual DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            return new DragStatus { DragDropValid = Loaded, Effects = DragDropEffects.Copy };
        }

        /// <summary>
        /// Gives the dragged row in a list, so that a drop target needn't know the drag source.
        /// </summary>
        public virtual IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return new DataObject(typeof(IEnumerable<object>), new List<object> { dragDropInformation.DragSource });
        }

        /// <summary>
        /// The properties of a row whose change re-sorts and re-filters it live.
        /// </summary>
        protected virtual IList<string> InitLiveShapingProperties()
        {
            return new List<string> { "Identifier" };
        }

        private ILazyParentViewModel CreateRootViewModel(Folder root)
        {
            var system = CommonHelper.FindSystem(Frame);
            var context = new LazyItemWithSystemViewModelContext { Model = root, ViewFrame = Frame, UiContext = this.loadContext, System = system };
            var info = new InstanceBrowserLazyItemConstructionInfo { LazyViewModelContextWithParent = context, System = system, MainController = this, LiveShapingProperties = InitLiveShapingProperties() };
            return Frame.ViewModelFactory.CreateViewModel<ILazyParentViewModel, object>(root, Frame, context, info);
        }
    }
}
