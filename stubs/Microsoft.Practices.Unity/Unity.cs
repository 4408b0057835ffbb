// Stand-in for the Unity dependency-injection container's Microsoft.Practices.Unity namespace.
// The code names the namespace in using directives but calls none of its members (and the served
// Unity package declares its types under another namespace), so the namespace is all this holds.
namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
