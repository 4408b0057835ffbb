/*
 * Routed event arguments that carry nothing beyond the routed event they are raised for.
 */
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class LayoutExecutedEventArgs : RoutedEventArgs
    {
        public LayoutExecutedEventArgs(RoutedEvent routedEvent) : base(routedEvent)
        {
        }
    }
}
