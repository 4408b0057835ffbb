/*
 * Chooses a highlight brush from three or four bound values: a validity status, a bool that must
 * be false, and a generation or build state, plus, in the four-value form, a bool that picks the
 * warning shade. All matching is on ToString text, so enums and plain strings both work. OutOfDate
 * gives red and Warning gives yellow or orange; anything else yields string.Empty, not a brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class FillValidityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // In the three-value form the second value must be a boxed bool equal to false, or
            // this block is skipped.
            if (value != null && value.Length == 3 && value[1] is bool && !(bool)value[1])
            {
                // Only these three state names lead to a colour, and value[2] must be non-null
                // here.
                if (value[2].ToString() == "AllGenerated" || value[2].ToString() == "ExecutableBuilt" || value[2].ToString() == "Built")
                {
                    if (value[0].ToString() == ValidityStatusType.OutOfDate.ToString())
                    {
                        return new SolidColorBrush(Colors.Red);
                    }

                    if (value[0].ToString() == ValidityStatusType.Warning.ToString())
                    {
                        return new SolidColorBrush(Color.FromArgb(255, 255, 209, 0));
                    }
                }
            }

            if (value != null && value.Length == 4 && value[1] is bool && !(bool)value[1]) 
            {
                if (value[2].ToString() == "AllGenerated" || value[2].ToString() == "ExecutableBuilt" || value[2].ToString() == "Built")
                {
                    if (value[0].ToString() == ValidityStatusType.OutOfDate.ToString())
                    {
                        return new SolidColorBrush(Colors.Red);
                    }

                    if (value[0].ToString() == ValidityStatusType.Warning.ToString())
                    {
                        // value[3] is cast with no type check, so it must be a bool. True gives
                        // orange (247,148,30), and false gives the same yellow as the three-value
                        // form.
                        if ((bool)value[3])
                        {
                            return new SolidColorBrush(Color.FromArgb(255, 247, 148, 30));
                        }

                        if (!(bool)value[3])
                        {
                            return new SolidColorBrush(Color.FromArgb(255, 255, 209, 0));
                        }
                    }
                }
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
