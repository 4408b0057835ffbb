namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Row view model of a folder (or the application root) in an instance browser.
    /// </summary>
    public class ItemViewModel : InteractiveViewModelBase
    {
        public ItemViewModel(bool isRoot, LazyItemWithSystemViewModelContext viewModelContext)
            : base(viewModelContext.Model, viewModelContext.ViewFrame)
        {
            IsRoot = isRoot;
        }

        public bool IsRoot { get; private set; }

        /// <summary>
        /// Gets the identifier of the instance's template (null for a folder).
        /// </summary>
        public string TemplateIdentifier
        {
            get { return (Model as Instantiation.Instance)?.Template.Identifier; }
        }

        /// <summary>
        /// Gets the version of the instance's template (null for a folder).
        /// </summary>
        public string TemplateVersion
        {
            get { return (Model as Instantiation.Instance)?.Template.Version.ToString(); }
        }
    }
}
