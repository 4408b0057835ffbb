using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class ToolCellSelector : DataTemplateSelector
    {
        public DataTemplate Category { get; set; }

        public DataTemplate Child { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data item</param>
        /// <param name="container">The bound object</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Every item that is not a category, including null, gets the Child template.
            if (item is CategorizerCategoryViewModel)
            {
                return this.Category;
            }
            else
            {
                return this.Child;
            }
        }
    }
}
