// Namespaces of the WPF helpers (Core.Wpf) that views name in their XAML without using any of their
// types yet; each holds a marker so that the generated code's using directives resolve.

namespace JaldeMex.ProcessExpert.Core.Wpf.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Wpf.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Wpf.Entities
{
    internal static class NamespaceMarker
    {
    }
}
