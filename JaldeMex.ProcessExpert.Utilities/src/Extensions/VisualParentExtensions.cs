using System.Windows;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Utilities.Extensions
{
    /// <summary>
    /// Walks up the visual tree (the logical tree where an element has no visual parent).
    /// </summary>
    public static class VisualParentExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, or null when there is none.
        /// </summary>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject current = child == null ? null : GetParent(child);
            while (current != null && !(current is T))
            {
                current = GetParent(current);
            }

            return current as T;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            DependencyObject parent = child is Visual ? VisualTreeHelper.GetParent(child) : null;
            return parent ?? LogicalTreeHelper.GetParent(child);
        }
    }
}
