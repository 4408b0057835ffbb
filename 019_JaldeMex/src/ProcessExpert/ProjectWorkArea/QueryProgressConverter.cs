/*
 * Multi-value converter that yields true when either the first bound value or the second is a true
 * bool. Null or non-bool values count as false. Converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class QueryProgressConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool? isRunning = values[0] as bool?;
            bool? showResetProgress = values[1] as bool?;
            
            return (isRunning.HasValue && isRunning.Value) || (showResetProgress.HasValue && showResetProgress.Value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
