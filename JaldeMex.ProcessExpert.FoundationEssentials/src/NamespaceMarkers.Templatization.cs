// Namespaces the templatization work area (part 028) names in using directives without using any of
// their types yet; each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.FoundationEssentials.Contexts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Core
{
    internal static class NamespaceMarker
    {
    }
}
