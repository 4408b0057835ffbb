// Namespaces the client code names in using directives without using any of their types;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.CommonResources.WorkbenchModel
{
    internal static class NamespaceMarker
    {
    }
}
