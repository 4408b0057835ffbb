namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Chooses the hyperlink template for invalid grid entities and the plain template for valid
    /// ones.
    /// </summary>
    public class HyperlinkCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the normal template.
        /// </summary>
        /// <value>   The normal template. </value>
        public DataTemplate NormalTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the hyperlink template.
        /// </summary>
        /// <value>   The hyperlink template. </value>
        public DataTemplate HyperlinkTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The hard cast throws for non-GridEntityViewModel items; a null item gets the
            // hyperlink template.
            var gridElement = (GridEntityViewModel)item;
            if (gridElement == null || !gridElement.IsValid)
            {
                return HyperlinkTemplate;
            }
            else
            {
                return NormalTemplate;
            }
        }
    }
}
