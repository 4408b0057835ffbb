// Namespaces the code names in using directives; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.FoundationUtils.ServiceLocator
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Properties
{
    internal static class NamespaceMarker
    {
    }
}

