// Namespaces the code names in using directives; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.Data.DataContracts
{
    internal static class NamespaceMarker
    {
    }
}


namespace JaldeMex.ProcessExpert.Data.Search
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Operators
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Events.Entity
{
    internal static class NamespaceMarker
    {
    }
}
