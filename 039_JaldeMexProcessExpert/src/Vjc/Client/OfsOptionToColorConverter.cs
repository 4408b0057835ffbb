/*
 * Turns a protocol selection into a colour name string for one-way bindings.
 */
using System;
using System.Windows.Data;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class OfsOptionToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This fallback covers any value that matches neither protocol, including an empty
            // string. The value itself must not be null, because ToString is called on it.
            var protocol = "DarkGray";

            var selectedValue = value.ToString();
            if (!string.IsNullOrEmpty(selectedValue) && 
                string.Equals(selectedValue, VjcTextResources.OPCUAProtocol, StringComparison.OrdinalIgnoreCase))
            {
                // With the OptimizeModbusValue parameter, OPC UA gives the dark grey resource;
                // otherwise it gives white. The parameter match is case-sensitive.
                if (parameter != null && parameter.ToString().Equals("OptimizeModbusValue"))
                    protocol = VjcTextResources.DarkGrey;
                else
                    protocol = VjcTextResources.White;
            }
            if (!string.IsNullOrEmpty(selectedValue) &&
                 string.Equals(selectedValue, VjcTextResources.OFSOPCProtocol, StringComparison.OrdinalIgnoreCase))
            {
                protocol = VjcTextResources.White;
            }

            return protocol;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning null makes the conversion one-way.
            return null;
        }
    }
}
