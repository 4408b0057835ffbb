namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// Defines common behavior for tree items that hosts (is responsible to dynamically present) inner content items.
    /// </summary>
    public interface IInnerContentContainerTreeItemViewModel : IExplorerTreeItemViewModel
    {
        /// <summary>
        ///  Inner content expandedness state.
        /// </summary>
        bool IsInnerContentExpanded { get; set; }
        
        /// <summary>
        ///  Determine if the item has inner expander.
        /// </summary>
        bool HasInnerContentToExpand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this object must be constrained to the min size of its content
        /// (greater min size between the content min size and the tree node min size).
        /// </summary>
        bool IsDefaultMinSizeConstrained { get; set; }

        /// <summary>
        /// Whether the node's stored size has already been restored, so it is not applied twice.
        /// </summary>
        bool IsExplorerNodeSizeRestored { get; set; }

        /// <summary>
        /// Gets the inner content of an inner content container item container
        /// </summary>
        object InnerContent { get; }

        /// <summary>
        /// Gets or sets the command to be run after Expand is clicked
        /// </summary>
        RelayCommand<ExpandedEventArgs> InnerContentExpandedCommand { get; set; }

        /// <summary>
        /// Gets or sets the command to be run after InnerContent is closed
        /// </summary>
        RelayCommand ClosedCommand { get; set; }

        /// <summary>
        /// Gets or sets the command to be run after InnerContent is expanded on UI
        /// </summary>
        RelayCommand ExpandedCommand { get; set; }


        /// <summary>
        /// Replaces the inner content. The result reports whether the current content allowed
        /// itself to close. hasContentToShow tells whether the new content is shown.
        /// </summary>
        ClosureResult TryChangeInnerContent(object newContent, bool hasContentToShow);

        /// <summary>
        /// Tooltip on the inner expander while it is expanded.
        /// </summary>
        string InnerContentExpandedToolTip { get; set; }

        /// <summary>
        /// Tooltip on the inner expander while it is collapsed.
        /// </summary>
        string InnerContentCollapsedToolTip { get; set; }

        /// <summary>
        /// Expands the inner content.
        /// </summary>
        void ExpandInnerContent();

        /// <summary>
        /// Gets or sets a value indicating whether this iitem container inner content allows in its settings content changes and resizing with its stored parameters.
        /// </summary>
        bool AllowResizeContent { get; set; }

        /// <summary>
        /// Creates the inner content item.
        /// </summary>
        /// <param name="createCommand">A user Command will be invoked to create the item</param>
        /// <returns>
        /// A CommandInvocation of the command used to create an inner content item.
        /// </returns>
        CommandInvocation CreateInnerContentItem(UserCommand createCommand);
    }

}
