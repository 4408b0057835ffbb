/*
 * Orders graph tree nodes so that nodes whose DataContext is not a GraphGroup come first. Groups
 * follow, ordered by NaturalOrderSort.AlphanumericCompare on their Identifier.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.GraphExplorerControl.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    public class LayoutComparer : IComparer<GraphTreeNode>
    {
        public int Compare (GraphTreeNode x, GraphTreeNode y)
        {
            var xGroup = x.DataContext as GraphGroup;
            var yGroup = y.DataContext as GraphGroup;
            // Nodes that are not groups sort before groups and compare equal to each other.
            if ((xGroup == null) || (yGroup == null))
                return (xGroup == null) ? ((yGroup == null) ? 0 : -1) : 1;
            // Reached only when both nodes are groups.
            return NaturalOrderSort.AlphanumericCompare(xGroup.Identifier, yGroup.Identifier);
        }
    }
}
