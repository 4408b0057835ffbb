using System;
using System.Globalization;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.CommonResources.Converters
{
    /// <summary>
    /// Formats zoom values with the invariant culture so the decimal separator is always a dot,
    /// whatever the user's regional settings.
    /// </summary>
    public class DoubleZoomConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if( parameter != null && parameter.ToString() == "Adorner" )
            {
                // With the "Adorner" parameter a percent sign is appended, e.g. 125 becomes
                // "125.00%".
                return string.Format( CultureInfo.InvariantCulture, "{0:0.00}{1}", value, "%" );
            }
            else
            {
                // Without that parameter only the number is shown, e.g. 75.5 becomes "75.50".
                return string.Format( CultureInfo.InvariantCulture, "{0:0.00}", value );
            }
        }

        //Validate the value entered in Zoom Combo Box. If the value is more 0r less than 200 or 50, then update the Zoom Combo Box with 200 or 50 respectively.
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            double convertedValue;

            // The invariant culture is tried first, matching the format produced by Convert; other
            // input such as "1,5" falls back to the current culture.
            if( double.TryParse( value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out convertedValue )
                || double.TryParse( value.ToString(), out convertedValue ) )
            {
                // Clamps the entered zoom to the 50 to 200 range, e.g. 250 becomes 200 and 10
                // becomes 50.
                return convertedValue > 200 ? 200d : convertedValue < 50 ? 50d : convertedValue;
            }

            return null; // If the value entered in Zoom Combo Box is invalid, return null.
        }

	    #endregion
	}
}
