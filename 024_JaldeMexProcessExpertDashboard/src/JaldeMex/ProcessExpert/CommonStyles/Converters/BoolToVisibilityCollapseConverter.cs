/*
 * Maps a binding value to Visibility: only a boxed true gives Visible, while false, null or any
 * non-bool gives Collapsed, so the element takes no layout space.
 */
namespace JaldeMex.ProcessExpert.CommonStyles.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToVisibilityCollapseConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            if (value is bool && (bool)value)
            {
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        /// <summary>
        /// One-way conversion; always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
