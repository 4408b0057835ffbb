/*
 * Turns a protocol selection into a Boolean read-only flag, not a Visibility value, for one-way
 * bindings.
 */
using System;
using System.Windows.Data;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class OfsOptionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stays false for any other protocol or an empty value; the value must be non-null for
            // ToString.
            var isReadOnly = false;

            var selectedValue = value.ToString();
            if (!string.IsNullOrEmpty(selectedValue))
            {
                if (string.Equals(selectedValue, VjcTextResources.OPCUAProtocol, StringComparison.OrdinalIgnoreCase))
                {
                    // OPC UA is read-only unless the parameter is exactly OptimizeModbusValue,
                    // while OFS OPC is read-only with any parameter.
                    if (parameter != null && parameter.ToString().Equals("OptimizeModbusValue"))
                        isReadOnly = false;
                    else
                        isReadOnly = true;
                }
                if (string.Equals(selectedValue, VjcTextResources.OFSOPCProtocol, StringComparison.OrdinalIgnoreCase))
                {
                    isReadOnly = true;
                }
            }

            return isReadOnly;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; ConvertBack always yields null.
            return null;
        }
    }
}
