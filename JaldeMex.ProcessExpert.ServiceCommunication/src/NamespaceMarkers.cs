// Namespaces the client code names in using directives without using any of their types yet;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.ServiceCommunication.Providers
{
    internal static class NamespaceMarker
    {
    }
}
