using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Selectors
{
    /// <summary>
    /// Defines a template based on the runtime object type
    /// This will be primarily used for applications tree
    /// </summary>
    public class ApplicationTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Folder template to use
        /// </summary>
        public DataTemplate FolderTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Instance template to use
        /// </summary>
        public DataTemplate InstanceTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// override the selecttemplate/select
        /// </summary>
        /// <param name="item">runtime model</param>
        /// <param name="container">current container</param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not an instance node, including null or other types, gets the
            // folder template.
            ApplicationNodeItemViewModel option = item as ApplicationNodeItemViewModel;
            if (option != null && option.IsInstance)
            {
                // If InstanceTemplate is unset this returns null and WPF falls back to its default
                // display.
                return InstanceTemplate;
            }
            else
            {
                return FolderTemplate;
            }
        }
    }
}
