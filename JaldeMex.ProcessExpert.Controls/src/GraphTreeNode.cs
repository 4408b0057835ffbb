using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Controls
{
    /// <summary>
    /// A node of an explorer's tree; its data context is the item's view model.
    /// </summary>
    public class GraphTreeNode : TreeViewItem
    {
    }
}
