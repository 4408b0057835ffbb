// Namespaces the supervision parts import but declare nothing in.
namespace JaldeMex.ProcessExpert.Vjc.Tools.Containers
{
    internal static class NamespaceMarker
    {
    }
}
