namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// MultiValueConverter for setting Icons via Bindings
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handled")]
    public class ItemToIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert method
        /// </summary>
        /// <param name="values">object value</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture info</param>
        /// <returns>object as a icon</returns>
        [SuppressMessage(
            "Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Data binding resulting in failures")]
        [SuppressMessage(
            "Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "Data binding resulting in failures")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects the icon name first and the view id second; any shorter or null input yields
            // null.
            if (values.Length >= 2 && values[0] != null && values[1] != null)
            {
                var iconname = values[0].ToString();
                Guid viewId;
                if (Guid.TryParse(values[1].ToString(), out viewId))
                {
                    // A resource that is not a Geometry also yields null.
                    return FrameViewRegistrationService.GetResource(viewId, iconname) as Geometry;
                }
            }

            return null;
        }

        /// <summary>
        /// Convert Back method
        /// </summary>
        /// <param name="value">value back</param>
        /// <param name="targetTypes">target types</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture information</param>
        /// <returns>conversted value</returns>
        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
