// Namespaces the templatization work area (part 028) names in using directives without using any of
// their types yet; each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.Utilities.MVVM.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.WinApi
{
    internal static class NamespaceMarker
    {
    }
}
