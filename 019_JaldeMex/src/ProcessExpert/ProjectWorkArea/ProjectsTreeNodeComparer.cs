/*
 * Orders project tree nodes by the Identifier of their ProjectViewModel data context, using
 * NaturalOrderSort.AlphanumericCompare.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.GraphExplorerControl.Controls;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class ProjectsTreeNodeComparer : IComparer<GraphTreeNode>
    {
        #region Methods

        public int Compare(GraphTreeNode x, GraphTreeNode y)
        {
            var firstNode = x.DataContext as ProjectViewModel;
            var secondNode = y.DataContext as ProjectViewModel;

            // Nodes not backed by a ProjectViewModel compare as equal to anything.
            if (firstNode == null || secondNode == null)
            {
                return 0;
            }

            // Equal identifiers return 0 directly, without calling the alphanumeric comparison.
            if (firstNode.Identifier.Equals(secondNode.Identifier))
            {
                return 0;
            }
            
            return NaturalOrderSort.AlphanumericCompare(firstNode.Identifier, secondNode.Identifier);
        }

        #endregion
    }
}
