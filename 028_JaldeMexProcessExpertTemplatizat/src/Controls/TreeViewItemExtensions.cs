/*
 * Computes how deep a TreeViewItem sits by recursing through its TreeViewItem ancestors in the
 * visual tree. Each ancestor adds one level, unless it is a compartment, which adds none.
 */
using System.Windows.Controls;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    using System.Windows;
    using System.Windows.Media;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    public static class TreeViewItemExtensions
    {
        public static int GetDepth( this TreeViewItem item )
        {
            TreeViewItem parent;
            while ( ( parent = GetParent( item ) ) != null )
            {
                // Returns on the first pass. Example: root R has depth 0, compartment C under R
                // has depth 1, and item X under C also has depth 1, because C's
                // GraphCompartmentViewModel adds nothing.
                return GetDepth( parent ) + ( parent.DataContext is GraphCompartmentViewModel ? 0 : 1 );
            }

            return 0;
        }
        private static TreeViewItem GetParent( TreeViewItem item )
        {
            var parent = VisualTreeHelper.GetParent( item );

            // Skips non-item visuals such as panels and presenters; stopping at the TreeView
            // yields null, which ends the recursion at depth 0.
            while ( !( parent is TreeViewItem || parent is TreeView ) )
            {
                parent = VisualTreeHelper.GetParent( parent );
            }

            return parent as TreeViewItem;
        }
    }
}
