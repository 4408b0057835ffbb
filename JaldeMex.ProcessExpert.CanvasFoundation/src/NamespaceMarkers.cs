// Namespaces the editors name in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.CanvasFoundation.Viewer
{
    /// <summary>
    /// Static and empty, so it can't be instantiated or hold state; all it adds to its namespace is
    /// the type itself.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Enums
{
    /// <summary>
    /// The same class name repeats in every block, which compiles only because each block is a
    /// different namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Extensions.Edge
{
    /// <summary>
    /// Internal, so the markers aren't part of the assembly's public types.
    /// </summary>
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

namespace JaldeMex.ProcessExpert.CanvasFoundation.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Control
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Actions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graphic
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.History
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Strategy
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Tree
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model.Enum
{
    internal static class NamespaceMarker
    {
    }
}
