namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor;

    /// <summary>
    /// This class is used for setting options for the instanceEditorRowItem control.
    /// </summary>
    public class InstanceEditorRowInnerContent : DataTemplateSelector
    {
        private DataTemplate instanceParametersDataTemplate;
        private DataTemplate linkPropertiesDataTemplate;

        /// <summary>
        /// Gets or sets the Instance Parameters Data Template.
        /// </summary>
        /// <value>The instance parameters data template.</value>
        public DataTemplate InstanceParametersDataTemplate
        {
            get
            {
                return this.instanceParametersDataTemplate;
            }
            set
            {
                this.instanceParametersDataTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the Link Properties Data Template.
        /// </summary>
        /// <value>The link properties data template.</value>
        public DataTemplate LinkPropertiesDataTemplate
        {
            get
            {
                return this.linkPropertiesDataTemplate;
            }
            set
            {
                this.linkPropertiesDataTemplate = value;
            }
        }

        /// <summary>
        ///When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate returnTemplate = null;

            // InnerContentViewModel items get the parameters template and LinkPropertiesViewModel
            // items the link properties template; anything else returns null.
            if (item is InnerContentViewModel)
            {
                returnTemplate = this.instanceParametersDataTemplate;
            }
            else if (item is LinkPropertiesViewModel)
            {
                returnTemplate = this.linkPropertiesDataTemplate;
            }

            return returnTemplate;
        }
    }
}
