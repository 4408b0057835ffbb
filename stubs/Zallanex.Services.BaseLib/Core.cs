// Stand-in for the maker's services base library (Zallanex.Services.BaseLib.Core). The code names
// the namespace in a using directive but calls none of its members, so the namespace is all this holds.
namespace Zallanex.Services.BaseLib.Core
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
