/*
 * Reorders a node's ChildrenList, either by a given comparer or by moving folders to the front and
 * then applying the root's first sort description.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public static class ApplicationNodeItemViewModelExtension
    {

        public static void SortTreeItem(this ApplicationNodeItemViewModel treeNode,
            TreeItemCollectionComparer comparer)
        {
            treeNode.ChildrenList.Sort(item => item, comparer);
            foreach (var childFolder in treeNode.ChildrenList.Where(
                item => item.IsFolder))
            {
                childFolder.Sort(comparer);
            }
        }

        public static void ResetTreeItems(this ApplicationNodeItemViewModel treeNode)
        {
            // Keys are each folder's index in Children, the displayed collection, not in
            // ChildrenList.
            var foldersIndex = treeNode.ChildrenList.Where(
                item => item.IsFolder).ToDictionary(
                childFolder => treeNode.Children.IndexOf(childFolder));

            // Sort folders
            var unsortedfolders = new List<int>();
            foreach (var indexFolder in foldersIndex.Keys)
            {
                unsortedfolders.SortedAdd(indexFolder);
            }

            // Reorder in the same collection.
            var counter = 0;
            // Folders move to positions 0, 1, 2… in list order: children A, F1, B, F2 with folder
            // indices 1 and 3 become F1, F2, A, B.
            foreach (var folderIndex in unsortedfolders)
            {
                treeNode.ChildrenList.Remove(foldersIndex[folderIndex]);
                treeNode.ChildrenList.Insert(counter++, foldersIndex[folderIndex]);
            }

            treeNode.ChildrenList.Sort(item => item,
                new TreeItemCollectionComparer(treeNode.SortDescriptions.FirstOrDefault()));

            // Only expanded folders recurse; a collapsed one is reset by its IsExpanded setter
            // when opened.
            foreach (var childFolder in treeNode.ChildrenList)
            {
                if (childFolder.IsFolder && childFolder.IsExpanded)
                {
                    childFolder.ResetTreeItems();
                }

            }
        }
    }

}
