// The settings of the exception handler; the client names the namespace, no type of it yet.
namespace JaldeMex.ProcessExpert.ExceptionHandler.Settings
{
    internal static class NamespaceMarker
    {
    }
}
