using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.CommonResources.Converters
{
    /// <summary>
    /// The sum of the bound numbers (a value that is not a number counts as 0).
    /// </summary>
    public class SumConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return (values ?? new object[0]).Sum(v => v is IConvertible && !(v is string) ? System.Convert.ToDouble(v, culture) : 0d);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes.Select(t => DependencyProperty.UnsetValue).ToArray();
        }
    }
}
