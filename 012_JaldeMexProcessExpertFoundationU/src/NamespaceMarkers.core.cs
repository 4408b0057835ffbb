// Namespaces the code names in using directives; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.FoundationUtils.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Branding
{
    internal static class NamespaceMarker
    {
    }
}
