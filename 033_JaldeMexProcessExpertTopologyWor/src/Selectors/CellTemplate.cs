namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Template Selector for Instance DataGrid Cell
    /// </summary>
    public class CellTemplate : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the enum cell template
        /// </summary>
        public DataTemplate EnumValue { get; set; }

        /// <summary>
        /// Gets or sets the string cell template
        /// </summary>
        public DataTemplate StringValue { get; set; }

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
            // Items that are not parameters get no template, so the grid falls back to its
            // default.
            var parameter = item as ParameterViewModel;

            if (null == parameter)
            {
                return null;
            }

            var parameterType = parameter.CanonicalType;
            // Unspecified-type parameters with format "Content Repository" or "Url"
            // (case-insensitive) use the string template; other unspecified types fall through to
            // the base selector.
            if (parameterType == CanonicalType.NotSpecified &&
                (string.Equals(parameter.Format, "Content Repository", System.StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(parameter.Format, "Url", System.StringComparison.CurrentCultureIgnoreCase)))
            {
                return this.StringValue;
            }

            if (parameterType == CanonicalType.Enumeration)
            {
                return this.EnumValue;
            }

            return base.SelectTemplate(item, container);
        }
    }
}
