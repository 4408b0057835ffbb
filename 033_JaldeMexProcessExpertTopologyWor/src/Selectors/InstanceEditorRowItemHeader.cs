namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor;

    /// <summary>
    /// This class is used for setting the DataTemplate for the outer headers of the instanceEditor list.
    /// </summary>
    public class InstanceEditorRowItemHeader : DataTemplateSelector
    {
        private HierarchicalDataTemplate instanceHeaderDataTemplate;
        private HierarchicalDataTemplate linkHeaderDataTemplate;

        /// <summary>
        /// Gets or sets the Instance Header Data Template.
        /// </summary>
        /// <value>The instance header data template.</value>
        public HierarchicalDataTemplate InstanceHeaderDataTemplate
        {
            get { return this.instanceHeaderDataTemplate; }
            set { this.instanceHeaderDataTemplate = value; }
        }

        /// <summary>
        /// Gets or sets the Link Header Data Template.
        /// </summary>
        /// <value>The link header data template.</value>
        public HierarchicalDataTemplate LinkHeaderDataTemplate
        {
            get { return this.linkHeaderDataTemplate; }
            set { this.linkHeaderDataTemplate = value; }
        }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            HierarchicalDataTemplate returnTemplate = null;

            // Instance rows and link rows get their own headers; any other item returns null, and
            // no header template is applied.
            if (item is InstanceViewModel)
            {
                returnTemplate = this.instanceHeaderDataTemplate;
            }
            else if (item is LinkViewModel)
            {
                returnTemplate = this.linkHeaderDataTemplate;
            }

            return returnTemplate;
        }
    }
}
