/*
 * Turns a state name in value[1] into a small grey marker Path for the project tree. The name is
 * matched by its text against three groups, and each group uses the shape stored under its own
 * application resource key. A non-null fourth value becomes the tooltip. A null array or a name
 * outside the groups gives null, so no marker is shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    using Application = System.Windows.Application;

    public class InnerPathConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var toolTipResource = string.Empty;
                // Only the four-value form supplies a tooltip. With fewer values, or a null fourth
                // value, the Path gets none.
                if (value.Length == 4 && value[3] != null)
                {
                    toolTipResource = value[3].ToString();
                }
                else
                {
                    toolTipResource = null;
                }

                // value[1] is read for any non-null array, so the array needs at least two
                // elements and a non-null second one.
                if (value[1].ToString() == "ServiceMapped" || value[1].ToString() == "AtleastOneNotGenerated" || value[1].ToString() == "ContainerNotGenerated")
                {
                    // FindResource throws if the key is missing. If the resource is not a Path,
                    // shape is null and reading shape.Data fails.
                    var shape = Application.Current.FindResource("Inner25") as Path;

                    // A new Path is built each time, copying only Data and Margin, because a WPF
                    // element can have only one parent. Returning the resource itself could not be
                    // shown by several nodes at once.
                    return new Path
                    {
                        Data = shape.Data,
                        Height = 5,
                        Width = 5,
                        Margin = shape.Margin,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Stroke = new SolidColorBrush(Color.FromArgb(255, 98, 100, 105)),
                        Stretch = Stretch.Fill,
                        ToolTip = toolTipResource
                    };
                }

                if (value[1].ToString() == "HardwareOrCommunicationMapped" || value[1].ToString() == "AtleastOneOutOfDate" || value[1].ToString() == "AllContainersGeneratedWithNoExecutables")
                {
                    var shape = Application.Current.FindResource("Inner50") as Path;

                    return new Path
                    {
                        Data = shape.Data,
                        Height = 10,
                        Width = 1,
                        Margin = shape.Margin,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Stroke = new SolidColorBrush(Color.FromArgb(255, 98, 100, 105)),
                        Stretch = Stretch.Fill,
                        ToolTip = toolTipResource
                    };
                }

                if (value[1].ToString() == "OutOfDate" || value[1].ToString() == "GeneratedWithError" || value[1].ToString() == "ExecutableNotBuilt")
                {
                    var shape = Application.Current.FindResource("Inner75") as Path;

                    return new Path
                    {
                        Data = shape.Data,
                        Height = 5,
                        Width = 5,
                        Margin = shape.Margin,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Stroke = new SolidColorBrush(Color.FromArgb(255, 98, 100, 105)),
                        Stretch = Stretch.Fill,
                        ToolTip = toolTipResource
                    };
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
