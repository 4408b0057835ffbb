using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using System.Globalization;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Value converter that converts a string resource into a graphic design, in case a graphic design can be found in the graphic lookup.
    /// If not, the string is returned.
    /// </summary>
    public class StringToGeometry : IMultiValueConverter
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
            // values[0] is the graphic key; a non-string first value counts as no key.
            string graphicResourceKey = values.Any() ? values[0] as string : null;
            // values[1] must be a Guid; any other value, or a missing one, counts as no frame.
            Guid frameId = (values.Count() >= 2 && values[1] is Guid) ? (Guid)values[1] : Guid.Empty;
            // With a key and a frame the frame's registered resource is returned, even when that
            // is null.
            if (graphicResourceKey != null && frameId != Guid.Empty)
            {
                return FrameViewRegistrationService.GetResource(frameId, graphicResourceKey);
            }
            
            // Without a frame the key is looked up in application resources; a key that is not
            // found gives null, not the string.
            return graphicResourceKey == null ? null : Application.Current.TryFindResource(graphicResourceKey);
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
