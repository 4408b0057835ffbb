/*
 * Turns a CatalogItemStatus, given as the enum or its name, into one of four brushes set through
 * properties, for one-way WPF bindings.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    public class StatusToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Convert picks from these brushes; if one is left unset, Convert returns null for its
        /// status.
        /// </summary>
        public Brush Conflict { get; set; }

        public Brush Exist { get; set; }

        public Brush ExistTemplate { get; set; }

        public Brush Ok { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing ToString output accepts either a CatalogItemStatus or its name. A null value
            // throws NullReferenceException, and an unknown name throws ArgumentException.
            var status = (CatalogItemStatus)Enum.Parse(typeof(CatalogItemStatus), value.ToString());
            switch (status)
            {
                    case CatalogItemStatus.Exist:
                    return this.Exist;
                    case CatalogItemStatus.ExistTemplate:
                    return this.ExistTemplate;
                    case CatalogItemStatus.Conflict:
                    return this.Conflict;
                // Every status other than the three above gets the Ok brush.
                default:
                    return this.Ok;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only, so a binding that writes back fails here.
            throw new InvalidOperationException();
        }
    }
}
