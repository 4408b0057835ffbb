/*
 * Resolves a graphic for a catalog item through FrameViewRegistrationService, using the item's
 * frame id and the design's resource key. When a parameter is given and the resolved resource is a
 * Path, its Fill is replaced with the application brush stored under that parameter key.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Shapes;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using Explorer.Catalog;

    public class CatalogGraphicDesignConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var item = values[0] as CatalogHierarchyViewModel;
            var design = values[1] as GraphicDesign;

            // If the item, its Frame or the design is null, the result is null and no lookup is
            // made.
            var result = item == null || item.Frame == null || design == null ? null : FrameViewRegistrationService.GetResource(item.Frame.FrameId, design.GraphicResourceKey);

            if (parameter != null && result != null)
            {
                var path = result as Path;
                if (path != null)
                {
                    // TryFindResource returns null for an unknown key, which leaves the Path
                    // without a fill.
                    path.Fill = Application.Current.TryFindResource(parameter) as System.Windows.Media.Brush;
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
