namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// Defines common properties that are supposed to be resolved by Tree List View View model items.
    /// </summary>
    public interface ITreeListViewItemViewModel : IRenamable, IBusyIndicator, IDeletable, IDeletor, IExpandable
    {
        /// <summary>
        /// Gets/sets the unique identifier for tree node.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        string Identifier { get; set; }

        /// <summary>
        /// Gets a value indictaing if this instance is a root tree item.
        /// </summary>
        bool IsRoot { get; }

        /// <summary>
        /// Gets the hierarchy of collection of children items.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        SuspendableObservableCollection<ITreeListViewItemViewModel> Children { get; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        ITreeListViewItemViewModel Parent { get; }

        /// <summary>
        /// Specifies a resource brush key for background color
        /// </summary>
        string BackgroundBrushKey { get; set; }

        /// <summary>
        /// Gets/sets the icon key for node icon
        /// </summary>
        string IconResourceKey { get; set; }

        /// <summary>
        /// Gets the model of the tree node.
        /// </summary>
        object Model { get; }

        /// <summary>
        /// Gets/sets the resource brush key of the node icon
        /// </summary>
        string IconBrushKey { get; set; }
        
        /// <summary>
        /// Gets/sets maximum number of node to be placed in one row for icon flow mode arrangement.
        /// </summary>
        int ChildPerRow { get; set; }

        /// <summary>
        /// Gets/sets the row number denoting particular row in ItemsControl 
        /// </summary>
        int RowNumber { get; set; }

        /// <summary>
        /// Gets/sets selection state of a tree node
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets a value indicating if this expanded based on customized logic for top level item.
        /// </summary>
        /// <returns>
        /// True if the tree item is a child of a root. False otherwise.
        /// </returns>
        bool IsFrameRoot();

        /// <summary>
        /// Creates the child explorer item.
        /// </summary>
        /// <param name="createCommand">A user Command will be invoked to create new explorer item</param>
        /// <returns>
        /// A CommandInvocation of the command used to create a child.
        /// </returns>
        CommandInvocation CreateChildExplorerItem(UserCommand createCommand);

        /// <summary>
        /// When isLazy is true, the child is created for lazy loading rather than loaded right
        /// away.
        /// </summary>
        CommandInvocation CreateChildExplorerItem(UserCommand createCommand, bool isLazy);
    }
}
