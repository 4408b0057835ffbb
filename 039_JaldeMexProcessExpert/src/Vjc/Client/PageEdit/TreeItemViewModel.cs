namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.CommonResources;
    using System.Windows.Controls;

    /// <summary>
    /// Abstract TreeViewModel base class
    /// </summary>
    public abstract class TreeItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Assumes Model is a BaseEntity; any other model throws when the identifier is read.
        /// </summary>
        public string Identifier => ((BaseEntity)Model).Identifier;

        /// <summary>
        /// Children as shown in the tree, supplied by each derived view model.
        /// </summary>
        public abstract ICollectionView VisibleChildren { get; }

        /// <summary>
        /// Initializes a new instance of the TreeItemViewModel class.
        /// </summary>
        protected TreeItemViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }
    }
}
