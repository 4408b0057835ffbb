/*
 * Two-way converter between a Position and text of the form "X ; Y" using invariant culture.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using JaldeMex.ProcessExpert.Templatization;

    public class PositionConverter : IValueConverter
    {
        public static readonly PositionConverter Instance = new PositionConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var position = (Position)value;
            // E.g. X=1.5, Y=-2 gives "1.5 ; -2"; the decimal separator never depends on the user's
            // culture.
            return position.X.ToString(CultureInfo.InvariantCulture) + " ; " + position.Y.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            
            // Splitting on ';' leaves spaces around each part, which double.Parse accepts; text
            // with no ';' fails at input[1], and parts beyond the second are ignored.
            string[] input = value.ToString().Split(';');
            var position = new Position
                            {
                                X = double.Parse(input[0], CultureInfo.InvariantCulture),
                                Y = double.Parse(input[1], CultureInfo.InvariantCulture)
                            };
            return position;
        }
    }
}
