// Namespaces the systems work area names in using directives without using any of their types;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.Systems.Querables
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Operation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DomainTypeSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    internal static class NamespaceMarker
    {
    }
}
