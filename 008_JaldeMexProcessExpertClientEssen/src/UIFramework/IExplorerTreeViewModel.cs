using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface for (non-generic) TreeView view model for selecting an available option via a tree view
    /// </summary>
    public interface IExplorerTreeViewModel
    {
        /// <summary>
        /// Brings the into view, async.
        /// </summary>
        /// <param name="senderTreeItem">The corresponding tree item.</param>
        /// <param name="postAction">The post action.</param>
        void BringIntoView(object senderTreeItem, Action postAction);

        /// <summary>
        /// Brings the into view.
        /// </summary>
        /// <param name="senderTreeItem">The corresponding tree item.</param>
        void BringIntoView(object senderTreeItem);
    }
}
