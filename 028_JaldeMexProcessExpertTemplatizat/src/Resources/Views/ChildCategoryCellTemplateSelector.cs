using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class ChildCategoryCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the parameter child data template
        /// </summary>
        public DataTemplate ParameterChildDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the deferred parameter child data template
        /// </summary>
        public DataTemplate DeferredParameterChildDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the parameter category datamplate
        /// </summary>
        public DataTemplate ParameterCategoryDataTemplate { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data object for which to select the template.</param><param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Checked in this order, so an item of a type derived from more than one of these view
            // models gets the first matching template.
            if (item is ParameterChildViewModel)
            {
                return this.ParameterChildDataTemplate;
            }

            if (item is ParameterCategoryViewModel)
            {
                return this.ParameterCategoryDataTemplate;
            }

            if (item is DeferredParameterChildViewModel)
            {
                return this.DeferredParameterChildDataTemplate;
            }

            return null;
        }
    }
}
