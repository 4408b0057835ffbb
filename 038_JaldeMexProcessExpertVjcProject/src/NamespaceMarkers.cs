// Namespaces the files of this part import but declare nothing in.
namespace JaldeMex.ProcessExpert.FileProcessing
{
    internal static class NamespaceMarker
    {
    }
}
