/*
 * WPF converter that turns a bool binding value and a string parameter naming a password icon into
 * a Visibility; converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.Core
{
    public class GeometryIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentItem = parameter as string;

            // A null value hides the icon for every parameter.
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            if (currentItem.Equals("PasswordCorrect") && (bool)value)
            {
                return Visibility.Visible;
            }

            if (currentItem.Equals("PasswordCorrect"))
            {
                return Visibility.Collapsed;
            }

            // Reached for any parameter other than PasswordCorrect: PasswordWrong with true hides
            // the icon, and everything else, including PasswordWrong with false, shows it.
            return currentItem.Equals("PasswordWrong") && (bool)value
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
