// Namespaces the code names in using directives; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.FoundationEssentials.Interfaces.UtilityCollections
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Interfaces.ServiceInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

