using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// Converter returning the background Color according to the TemplateAction Value
    /// </summary>
    public class TemplateActionToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Color for TemplateAction.Duplicate
        /// </summary>
        public Brush Duplicate { get; set; }

        /// <summary>
        /// Color for TemplateAction.Replace
        /// </summary>
        public Brush Replace { get; set; }

        /// <summary>
        /// Color for TemplateAction.Retain
        /// </summary>
        public Brush Retain { get; set; }

        /// <summary>
        /// Converter method
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">TargetType</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>Converted Value</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Retain is the fallback brush, so any parsed value not named in the switch below
            // keeps it.
            Brush color = Retain;

            // Parsing the value's text lets both the enum itself and its string name bind here. A
            // null value throws on ToString, and text that names no DuplicateActionType member
            // makes Enum.Parse throw.
            switch ((DuplicateActionType)Enum.Parse(typeof(DuplicateActionType), value.ToString()))
            {
                case DuplicateActionType.Duplicate: color = Duplicate;
                    break;
                case DuplicateActionType.Replace: color = Replace;
                    break;
                // None maps to the same brush as the default, so this case only makes the mapping
                // explicit.
                case DuplicateActionType.None: color = Retain;
                    break;
            }
            return color;
        }

        /// <summary>
        /// Converter Back method
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">TargetType</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>Converted Value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The brush is display-only, so the binding must stay one-way.
            throw new InvalidOperationException();
        }
    }
}
