/*
 * Reorders a node's ChildrenList: SortTreeItem applies a comparer through the folder subtree, and
 * ResetTreeItems moves folders to the front by their Children position, sorts by the first shared
 * sort description, then recurses into expanded folders.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.Linq;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    /// <summary>
    /// Contains the import helper methods
    /// </summary>
    public static class NodeItemViewModelExtension
    {
        /// <summary>
        /// Sorts the TreeItem using specified comparer.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <param name="comparer">The comparer.</param>
        public static void SortTreeItem(this NodeItemViewModel treeNode, TreeItemCollectionComparer comparer)
        {
            // This level sorts first; each folder's Sort then orders its whole subtree.
            treeNode.ChildrenList.Sort(item => item, comparer);
            foreach (var childFolder in treeNode.ChildrenList.Where(item => item.IsFolder))
            {
                childFolder.Sort(comparer);
            }
        }

        /// <summary>
        /// Resets Tree items based on their order in children collection.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public static void ResetTreeItems(this NodeItemViewModel treeNode)
        {
            // Folders are keyed by their Children index; one absent from Children gets -1.
            Dictionary<int, NodeItemViewModel> gItems = treeNode.ChildrenList.Where(item => item.IsFolder)
                .ToDictionary(childFolder => treeNode.Children.IndexOf(childFolder));
            List<int> keysLstDictionary = new List<int>();

            foreach (int index in gItems.Keys)
            {
                keysLstDictionary.SortedAdd(index);
            }
            int orderIndex = 0;
            foreach (int index in keysLstDictionary)
            {
                // Keys [2, 5] move folder 2 to position 0 and folder 5 to 1.
                treeNode.ChildrenList.Remove(gItems[index]);
                treeNode.ChildrenList.Insert(orderIndex++, gItems[index]);
            }

            // SortDescriptions comes from the root; if empty, FirstOrDefault yields a default
            // SortDescription.
            treeNode.ChildrenList.Sort(item => item, new TreeItemCollectionComparer(treeNode.SortDescriptions.FirstOrDefault()));

            foreach (var child in treeNode.ChildrenList)
            {
                // Collapsed folders wait; the IsExpanded setter resets them when opened without
                // sort descriptions.
                if (child.IsFolder && child.IsExpanded)
                    child.ResetTreeItems();
            }
        }
    }
}
