// Namespaces the editors name in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.CanvasFoundation.Viewer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Extensions.Edge
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Controls.Resources.Commands.Canvas.Editing
{
    internal static class NamespaceMarker
    {
    }
}
