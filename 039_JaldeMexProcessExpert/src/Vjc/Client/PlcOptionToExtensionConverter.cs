/*
 * Maps a PLC option switch string to the matching text resource for one-way bindings.
 */
using System;
using System.Windows.Data;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class PlcOptionToExtensionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var selectedValue = value.ToString();
            string extension;
            // Switches must match exactly and case-sensitively. "/u", "" or any unlisted text
            // falls to the default and yields the same resource as "/U". A null value throws
            // before the switch, since ToString is called on it.
            switch (selectedValue)
            {
                case "/U":
                    extension = VjcTextResources.OfsUnity;
                    break;
                case "/T":
                    extension = VjcTextResources.OfsPl7;
                    break;
                case "/NT":
                    extension = VjcTextResources.OfsPl7Option;
                    break;
                case "/Q":
                    extension = VjcTextResources.OfsConcept;
                    break;
                case "/QW":
                    extension = VjcTextResources.OfsConcept32Bit;
                    break;
                case "/NQ":
                    extension = VjcTextResources.OpcUAConcept32Bit;
                    break;
                default:
                    extension = VjcTextResources.OfsUnity;
                    break;
            }

            return extension;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning null means edits never flow back to the source.
            return null;
        }
    }
}
