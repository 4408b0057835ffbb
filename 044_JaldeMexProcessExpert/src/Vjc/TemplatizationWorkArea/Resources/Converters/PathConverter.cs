namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using JaldeMex.ProcessExpert.Vjc.Templatization;
    using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// Converts path geometries is GenieCreationMethod in use
    /// </summary>
    public class PathConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.  
        /// </summary>
        ///
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws when the value is null or not a bool, so the binding source must be
            // a non-null bool.
            bool useFunction = (bool)value;
            if (useFunction)
            {
                // TryFindResource returns null instead of throwing when the key is missing, and
                // the as cast gives null for a non-Geometry resource, so the icon may be empty.
                Geometry functionIcon = Application.Current.TryFindResource("Cube3D") as Geometry;
                return functionIcon;
            }
            else
            {
                // False selects the Pages geometry; true selects Cube3D.
                Geometry composite = Application.Current.TryFindResource("Pages") as Geometry;
                return composite;
            }
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The icon is display-only, so a two-way binding here throws.
            throw new NotSupportedException();
        }
    }
}
