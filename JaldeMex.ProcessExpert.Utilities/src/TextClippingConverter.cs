/*
 * Shortens a string until it fits the MaxWidth of the TextBlock passed as the converter parameter,
 * measuring it with that block's font, and marks any cut with an ellipsis; it only converts one
 * way.
 */
namespace JaldeMex.ProcessExpert.Utilities
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Clips a text to the width of the text block given as parameter, ending it with an ellipsis.
    /// </summary>
    public class TextClippingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            var textBlock = parameter as TextBlock;
            double width = textBlock == null ? double.NaN : textBlock.MaxWidth;
            // Without a string, a TextBlock, or a finite MaxWidth (the default is infinity), the
            // value passes through unchanged.
            if (text == null || double.IsNaN(width) || double.IsInfinity(width))
            {
                return value;
            }

            var clipped = text;
            // Drops one character per pass and measures again, adding the ellipsis once any
            // character is gone, so the returned text including "..." fits. If nothing fits, the
            // loop stops at an empty string and the result is just "...".
            while (clipped.Length > 0 && Measure(clipped == text ? clipped : clipped + "...", textBlock) > width)
            {
                clipped = clipped.Substring(0, clipped.Length - 1);
            }

            return clipped == text ? text : clipped + "...";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static double Measure(string text, TextBlock textBlock)
        {
            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            // Measured in the current culture, left to right, with that block's typeface and size;
            // the brush does not affect the width.
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, textBlock.FontSize, Brushes.Black).Width;
        }
    }
}
