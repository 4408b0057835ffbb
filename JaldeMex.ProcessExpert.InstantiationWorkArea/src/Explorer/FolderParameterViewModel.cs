namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;

    /// <summary>
    /// View model of one parameter of a folder, shown in the folder's properties.
    /// </summary>
    public class FolderParameterViewModel : InteractiveViewModelBase
    {
        public FolderParameterViewModel(object model, IInnerContentContainerTreeItemViewModel owner, IViewFrame frame)
            : base(model, frame)
        {
            Owner = owner;
        }

        /// <summary>
        /// Gets the explorer item of the folder the parameter belongs to.
        /// </summary>
        public IInnerContentContainerTreeItemViewModel Owner { get; private set; }

        /// <summary>
        /// Gets or sets the stage (work area) the folder is shown in.
        /// </summary>
        public string Stage { get; set; }
    }
}
