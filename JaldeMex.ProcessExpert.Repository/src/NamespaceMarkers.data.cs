// Namespaces of the repository that the templatization client files name in using directives only.
namespace JaldeMex.ProcessExpert.Repository.Checksums
{
    internal static class TemplatizationNamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.Queries
{
    internal static class TemplatizationNamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.Utilities
{
    internal static class TemplatizationNamespaceMarker
    {
    }
}
