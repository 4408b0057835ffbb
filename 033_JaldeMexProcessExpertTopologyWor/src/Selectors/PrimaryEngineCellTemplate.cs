namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// Represents the methods used by the RadGridView's CellTemplate to apply a custom data template for different cells of data grid.
    /// </summary>
    public class PrimaryEngineCellTemplate : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the IP Address cell template.
        /// </summary>
        /// <value>
        /// The base cell template.
        /// </value>
        public DataTemplate IpAddressCellTemplate
        {
            get;
            set;
        }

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
                // Rows are matched by their localized display name, so the template choice depends
                // on these resource strings matching exactly.
                if (detailViewModel.PropertyName == TopologyTextResources.EngineAddress)
                {
                    return this.IpAddressCellTemplate;
                }

                // Status and role rows share one template; other rows use the base selector.
                if (detailViewModel.PropertyName == TopologyTextResources.EngineStatusHeader
                    || detailViewModel.PropertyName == TopologyTextResources.EngineRoleHeader)
                {
                    return this.StatusCellTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
