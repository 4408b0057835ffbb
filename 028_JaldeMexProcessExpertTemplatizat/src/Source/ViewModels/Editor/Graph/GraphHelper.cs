/*
 * Holds two shared brushes for drawing graph edges: orange for interface edges, and a solid colour
 * parsed from a hex string for dummy edges.
 */
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph
{
    public static class GraphHelper
    {
        internal static readonly Brush InterfaceEdgeColor = Brushes.Orange;
        internal static readonly Brush DummyEdgeColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2daa4e"));
    }
}
