/*
 * Maps a Validity value to a status brush looked up by resource key: OutOfDate is red, Warning is
 * yellow and every other value is green. Unlike ValidityColorConverter, the default case gives a
 * brush rather than null, though TryFindResource still yields null if a key is absent.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class ValidityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-Validity value makes this cast throw.
            Validity enumValue = ((Validity)value);
            switch (enumValue)
            {
                case Validity.OutOfDate:
                    return System.Windows.Application.Current.TryFindResource("BR_SE_Red") as SolidColorBrush;
                case Validity.Warning:
                    return System.Windows.Application.Current.TryFindResource("BR_SE_Yellow") as SolidColorBrush;
                default:
                    return System.Windows.Application.Current.TryFindResource("BR_SE_Green") as SolidColorBrush;
            }
        }

        /// <summary>
        /// Returning null here means the converter only suits one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
