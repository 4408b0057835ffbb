/*
 * Builds a header label by putting a hide or show text in front of the binding's string parameter,
 * chosen by a bool value. Converting back gives an empty string.
 */
using System;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.CommonResources.Resources;
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// boolean to header text converter
    /// </summary>
    public class BoolToHeaderText : IValueConverter
    {
        ///<copydocfrom="System.Windows.Data.IValueConverter.Convert"/>
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string headerText = parameter as string;

            // True gives LabelHide + parameter and false gives LabelShow + parameter. A null or
            // non-string parameter adds nothing to the label. A null or non-bool value makes the
            // cast throw.
            headerText = (bool)value ? TextResources.LabelHide +headerText: TextResources.LabelShow +headerText;
            return headerText;
        }

        ///<copydocfrom="System.Windows.Data.IValueConverter.ConvertBack"/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        #endregion
    }
}
