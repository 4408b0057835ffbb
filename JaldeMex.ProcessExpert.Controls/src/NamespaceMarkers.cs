// Namespaces the client code names in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.Controls.AttributeGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.DataGrid.Behaviors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Excel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.FrameworkExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Layout
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Controls.ProcessExpertGraphicDiagrammer
{
    internal static class NamespaceMarker
    {
    }
}
