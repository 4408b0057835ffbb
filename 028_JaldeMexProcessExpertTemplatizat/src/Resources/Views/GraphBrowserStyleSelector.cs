/*
 * Chooses the Category style for DocumentOutlineCategoryViewModel items and the Child style for
 * every other item.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class GraphBrowserStyleSelector : StyleSelector
    {
        public Style Category { get; set; }

        public Style Child { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is DocumentOutlineCategoryViewModel)
            {
                return this.Category;
            }
            else
            {
                // Null items and items of any other type land here, so an unset Child gives them
                // no style.
                return this.Child;
            }
        }
    }
}
