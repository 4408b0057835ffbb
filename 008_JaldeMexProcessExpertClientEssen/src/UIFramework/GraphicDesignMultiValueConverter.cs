using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using System.Globalization;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Value converter that can return graphics (string literal and geometry) used by a control implementation.
    /// </summary>
    public class GraphicDesignMultiValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used. A return value of <see cref="T:System.Windows.DependencyProperty"/>.UnsetValue indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value. A return value of <see cref="T:System.Windows.Data.Binding"/>.DoNothing indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected order: values[0] is the frame id, values[1] the GraphicDesign; fewer than
            // two values gives no design.
            GraphicDesign design = values.Count() >= 2 ? values[1] as GraphicDesign : null;
            object frameId = values.Any() ? values[0] : null;
            // values[0] must be a boxed Guid; any other non-null type makes the cast throw.
            object resource = (design != null && frameId != null) ? FrameViewRegistrationService.GetResource((Guid)frameId, design.GraphicResourceKey) : null;
            // The parameter is a resource key for a brush; without it the graphic keeps its own
            // fill.
            if (parameter != null && resource != null)
            {
                Path path = resource as Path;
                if (path != null)
                {
                    // The fill is set on the returned Path itself, so every place showing that
                    // resource gets this brush; an unknown key sets the fill to null.
                    path.Fill = Application.Current.TryFindResource(parameter) as Brush;
                }
            }
            
            return resource;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new InvalidOperationException();
        }
        #endregion
    }
}
