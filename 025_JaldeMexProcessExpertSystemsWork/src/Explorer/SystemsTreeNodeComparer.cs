/*
 * Orders explorer tree nodes so that folder nodes come before system nodes. Within the same kind,
 * nodes with larger entity keys come first.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.GraphExplorerControl.Controls;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class SystemsTreeNodeComparer : IComparer<GraphTreeNode>
    {
        public int Compare(GraphTreeNode x, GraphTreeNode y)
        {
            if (x.DataContext is GroupViewModel && y.DataContext is PeSystemViewModel)
            {
                return -1;
            }

            if (x.DataContext is PeSystemViewModel && y.DataContext is GroupViewModel)
            {
                return 1;
            }

            long xKey = ((Entity)((IViewModel)x.DataContext).Model).Key;
            long yKey = ((Entity)((IViewModel)y.DataContext).Model).Key;

            // Keys sort in descending order: for keys 7 and 3, the x with 7 returns -1 and is
            // placed first. Every model must be an Entity, or the cast above throws.
            if (xKey < yKey)
            {
                return 1;
            }
            if (xKey == yKey)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
