using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels
{
    /// <summary>
    /// Provides to switch between parent or child container identifier template 
    /// for Assignment Viewer child container.
    /// </summary>
    public class IdentifierCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the parentIdentifierTemplate.
        /// </summary>
        /// <value>The parentDataTemplate.</value>
        public DataTemplate parentIdentifierTemplate { get; set; }

        /// <summary>
        /// Gets or sets the childIdentifierTemplate.
        /// </summary>
        /// <value>The childDataTemplate.</value>
        public DataTemplate childIdentifierTemplate { get; set; }

        /// <summary>
        /// Select the be displayed container from two templates for 
        /// assignment viewer identifier cell. 
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The DependencyObject.</param>
        /// <returns>container template value.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Top-level container rows get the parent template; any other item, such as a facet
            // row, gets the child template.
            if (item is AssignmentViewerContainerViewModel)
            {
                return this.parentIdentifierTemplate;
            }

            return this.childIdentifierTemplate;
        }

    }
}
