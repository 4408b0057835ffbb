/*
 * Maps a Validity value to a status brush from application resources. Warning gives the yellow
 * brush, OutOfDate the red one, and every other value null, so no colour is applied. ConvertBack
 * returns null, so the converter only works one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    using Application = System.Windows.Application;

    public class ValidityColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This unboxing cast needs a Validity value. A null value or any other type throws.
            Validity enumValue = ((Validity)value);
            if (enumValue == Validity.Warning)
            {
                return Application.Current.TryFindResource("BR_SE_Yellow") as SolidColorBrush;
            }
            else if (enumValue == Validity.OutOfDate)
            {
                return Application.Current.TryFindResource("BR_SE_Red") as SolidColorBrush;
            }
            else return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
