/*
 * Rewrites a backslash-separated path for one-way display, replacing the first segment with ".\",
 * so "A\B\C" becomes ".\B\C". The value "Root" becomes ".\", and null or any non-string gives
 * null. ConvertBack returns DependencyProperty.UnsetValue, so the binding never writes a value
 * back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.CommonResources.Converters
{
    public class StringToPathConverters:IValueConverter
    {
        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            var stringPath = value as string;

            if( stringPath != null && stringPath!= "Root" )
            {
                string[] fullPath = stringPath.Split( '\\' );

                // With a single segment such as "A", Where keeps nothing and the result is ".\A".
                string parentPath = fullPath.Where( (t,i) => (i!=0 && i!= fullPath.Length-1) )
                                             .Aggregate( ".\\", ( current, t ) => current + t + "\\" );
                return parentPath+ fullPath[fullPath.Length - 1];
            }

            if( stringPath == "Root" )
            {
                return ".\\";
            }

            return null;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            return DependencyProperty.UnsetValue;
        }
        #endregion
    }
}
