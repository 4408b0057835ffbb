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
    }
}
