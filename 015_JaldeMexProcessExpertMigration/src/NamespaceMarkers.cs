// Namespaces that RestoreMigratedDatabase names in using directives without using any of their
// types; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.BaseLib.Reflection
{
    internal static class MigrationNamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Data
{
    internal static class MigrationNamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationServices.Common.ReferenceTracking
{
    internal static class MigrationNamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.Management
{
    internal static class MigrationNamespaceMarker
    {
    }
}
