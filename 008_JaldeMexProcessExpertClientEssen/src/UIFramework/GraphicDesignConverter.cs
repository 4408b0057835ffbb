using System;
using System.Diagnostics.CodeAnalysis;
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
    public class GraphicDesignConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs an IDesignedObject with both a frame and a graphic design; anything else
            // returns null.
            IDesignedObject designedObject = value as IDesignedObject;
            object resource = (designedObject != null && designedObject.Frame != null && designedObject.GraphicDesign != null) ? FrameViewRegistrationService.GetResource(designedObject.Frame.FrameId, designedObject.GraphicDesign.GraphicResourceKey) : null;
            // A non-Path resource, such as a string literal, is returned unchanged and ignores the
            // parameter.
            if (parameter != null && resource != null)
            {
                Path path = resource as Path;
                if (path != null)
                {
                    // The brush is looked up by key in application resources; an unknown key gives
                    // a null fill.
                    path.Fill = Application.Current.TryFindResource(parameter) as Brush;
                }
            }
            
            return resource;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new InvalidOperationException();
        }
        #endregion
    }
}
