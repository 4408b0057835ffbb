/*
 * Maps a catalog item status to one of two settable brushes: Error for the Error status and
 * Conflict for every other value.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Explorer.Catalog;

    public class StatusToBrushConverter : IValueConverter
    {
        public System.Windows.Media.Brush Conflict { get; set; }

        public System.Windows.Media.Brush Error { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parses the value's text as a CatalogItemStatus, so an enum value or its name both
            // work. A null value or an unknown name throws.
            if ((CatalogItemStatus)Enum.Parse(typeof(CatalogItemStatus), value.ToString()) == CatalogItemStatus.Error)
            {
                return Error;
            }

            return Conflict;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
