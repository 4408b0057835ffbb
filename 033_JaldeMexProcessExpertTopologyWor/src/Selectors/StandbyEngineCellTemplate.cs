namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// Represents the methods used by the RadGridView's CellTemplate to apply a custom data template for different cells of data grid.
    /// </summary>
    public class StandbyEngineCellTemplate : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the engine status cell template.
        /// </summary>
        /// <value>
        /// The cell template.
        /// </value>
        public DataTemplate StatusCellTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var detailViewModel = item as EngineDetailViewModel;
            if (null != detailViewModel)
            {
                // The standby grid has no IP address template; only status and role rows are given
                // a custom template.
                if (detailViewModel.PropertyName == TopologyTextResources.EngineStatusHeader ||
                    detailViewModel.PropertyName == TopologyTextResources.EngineRoleHeader)
                {
                    return this.StatusCellTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
