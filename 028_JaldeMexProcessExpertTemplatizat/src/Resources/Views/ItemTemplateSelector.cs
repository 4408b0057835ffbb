/*
 * Returns a DataTemplate looked up by resource key from the container's resource scope, choosing
 * the key by which of three graph view model types the item is.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class ItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            // FindResource needs a FrameworkElement, so any other container yields no template.
            if (item == null || element == null)
            {
                return null;
            }

            if (item is GraphExposedNestedViewModel)
            {
                // FindResource searches up from the element through the tree and application
                // resources and throws when the key is not found; "as" gives null if the resource
                // is not a DataTemplate.
                return element.FindResource("ExposedNestedTemplate") as DataTemplate;
            }
            else if (item is GraphExposedElementaryViewModel)
            {
                return element.FindResource("ExposedElementaryTemplate") as DataTemplate;
            }
            else if (item is GraphPropertyViewModel)
            {
                return element.FindResource("PropertyTemplate") as DataTemplate;
            }

            // Other item types get null, leaving WPF to its default presentation.
            return null;
        }
    }
}
