using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Utilities.Extensions
{
    /// <summary>
    /// Walks down the visual tree.
    /// </summary>
    public static class VisualChildExtensions
    {
        /// <summary>
        /// Every descendant of type T, in the order of the visual tree.
        /// </summary>
        public static List<T> GetVisualChildCollection<T>(this DependencyObject parent) where T : DependencyObject
        {
            var children = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    children.Add((T)child);
                }

                children.AddRange(GetVisualChildCollection<T>(child));
            }

            return children;
        }
    }
}
