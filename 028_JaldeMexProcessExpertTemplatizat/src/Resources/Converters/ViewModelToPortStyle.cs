using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// Convert the view model to port style
    /// </summary>
    public class ViewModelToPortStyle : IValueConverter
    {
        /// <summary>
        /// Gets or sets the input right.
        /// </summary>
        /// <value>
        /// The input right.
        /// </value>
        public Style InputRight { get; set; }

        /// <summary>
        /// Gets or sets the output right.
        /// </summary>
        /// <value>
        /// The output right.
        /// </value>
        public Style OutputRight { get; set; }

        /// <summary>
        /// Gets or sets the selection right.
        /// </summary>
        /// <value>
        /// The selection right.
        /// </value>
        public Style SelectionRight { get; set; }

        /// <summary>
        /// Gets or sets the male right.
        /// </summary>
        /// <value>
        /// The male right.
        /// </value>
        public Style MaleRight { get; set; }

        /// <summary>
        /// Gets or sets the female right.
        /// </summary>
        /// <value>
        /// The female right.
        /// </value>
        public Style FemaleRight { get; set; }

        /// <summary>
        /// Gets or sets the group right.
        /// </summary>
        /// <value>
        /// The group right.
        /// </value>
        public Style GroupRight { get; set; }

        /// <summary>
        /// Gets or sets the input left.
        /// </summary>
        /// <value>
        /// The input left.
        /// </value>
        public Style InputLeft { get; set; }

        /// <summary>
        /// Gets or sets the output left.
        /// </summary>
        /// <value>
        /// The output left.
        /// </value>
        public Style OutputLeft { get; set; }

        /// <summary>
        /// Gets or sets the selection left.
        /// </summary>
        /// <value>
        /// The selection left.
        /// </value>
        public Style SelectionLeft { get; set; }

        /// <summary>
        /// Gets or sets the male left.
        /// </summary>
        /// <value>
        /// The male left.
        /// </value>
        public Style MaleLeft { get; set; }

        /// <summary>
        /// Gets or sets the female left.
        /// </summary>
        /// <value>
        /// The female left.
        /// </value>
        public Style FemaleLeft { get; set; }

        /// <summary>
        /// Gets or sets the group left.
        /// </summary>
        /// <value>
        /// The group left.
        /// </value>
        public Style GroupLeft { get; set; }

        /// <summary>
        /// Gets or sets the interface.
        /// </summary>
        /// <value>
        /// The interface.
        /// </value>
        public Style Interface { get; set; }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Returns the View model</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direct cast throws on any non-null value that is not a PortTemplatization. A
            // null value passes through and reaches the final return null.
            var port = (PortTemplatization)value;

            // Selection ports get a fixed side regardless of rotation.
            if (value is PortInputSelection)
            {
                return SelectionLeft;
            }

            if (value is PortOutputSelection)
            {
                return SelectionRight;
            }

            if (value is PortInputArgument)
            {
                // A positive Rotate flips the side. Input arguments flip to the right, while
                // outputs, groups and male ports flip to the left.
                return port.Rotate > 0 ? InputRight : InputLeft;
            }

            if (value is PortOutputArgument)
            {
                // Output arguments in group mode use the group styles, matched on the exact text
                // "PortMode.Group".
                if (port.Mode == "PortMode.Group")
                {
                    return port.Rotate > 0 ? GroupLeft : GroupRight;
                }

                return port.Rotate > 0 ? OutputLeft : OutputRight;
            }

            if (value is PortMaleNested)
            {
                return port.Rotate > 0 ? MaleLeft : MaleRight;
            }

            if (value is PortFemaleNested)
            {
                // Female ports mirror the input rule, taking the right style when rotated.
                return port.Rotate > 0 ? FemaleRight : FemaleLeft;
            }

            if (value is PortInterface)
            {
                return Interface;
            }

            // Group ports keep a fixed side and ignore rotation.
            if (value is PortInputGroup)
            {
                return GroupLeft;
            }

            if (value is PortOutputGroup)
            {
                return GroupRight;
            }

            // selection port
            if (port != null)
            {
                // Any other port type falls back to a selection style chosen by rotation.
                return port.Rotate > 0 ? SelectionRight : SelectionLeft;
            }

            return null;
        }

        /// <summary>
        /// Converts from wpf to view model
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Styles cannot be mapped back to ports, so only one-way binding is supported.
            throw new InvalidOperationException();
        }
    }
}
