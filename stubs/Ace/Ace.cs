// Stand-in for the Ace library. The code names the namespace in a using directive but calls none
// of its members, so the namespace is all this holds.
namespace Ace
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
