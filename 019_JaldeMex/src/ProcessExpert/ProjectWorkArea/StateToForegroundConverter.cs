/*
 * Maps assignment and generation states to foreground brushes for WPF bindings. A value of either
 * state type gets a fixed brush or the application resource looked up by key. Any other value,
 * including null, yields null, and converting back always returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class StateToForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object brush = null;

            if (value != null)
            {
                if (value is Project.AssignmentState)
                {
                    switch ((Project.AssignmentState)value)
                    {
                        case Project.AssignmentState.Assigned:
                            // TryFindResource returns null when the key is not found, so a missing
                            // resource leaves the binding with null instead of throwing.
                            brush = System.Windows.Application.Current.TryFindResource("BxFxApp");
                            break;
                        case Project.AssignmentState.NotAssigned:
                            brush = Brushes.Gray;
                            break;
                        case Project.AssignmentState.Error:
                            brush = Brushes.Red;
                            break;
                        case Project.AssignmentState.OutOfDate:
                            brush = Brushes.Orange;
                            break;
                        // A state value with no named case, such as an integer cast to the enum,
                        // uses the same resource brush as Assigned.
                        default:
                            brush = System.Windows.Application.Current.TryFindResource("BxFxApp");
                            break;
                    }
                }
                else if (value is Project.GenerationState)
                {
                    switch ((Project.GenerationState)value)
                    {
                        case Project.GenerationState.Generated:
                            brush = System.Windows.Application.Current.TryFindResource("BxFxApp");
                            break;
                        case Project.GenerationState.NoneGenerated:
                            brush = Brushes.Blue;
                            break;
                        case Project.GenerationState.Error:
                            brush = Brushes.Red;
                            break;
                        case Project.GenerationState.Unlinked:
                            brush = Brushes.Gray;
                            break;
                        case Project.GenerationState.Moved:
                            brush = Brushes.Orange;
                            break;
                        // Unmatched generation states fall back to blue, the same as
                        // NoneGenerated. The assignment branch instead falls back to the resource
                        // brush.
                        default:
                            brush = Brushes.Blue;
                            break;
                    }
                }
            }

            // Null is returned for any value that is neither state type, so the target gets no
            // brush from this converter.
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
