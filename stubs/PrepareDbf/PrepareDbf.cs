// Stand-in for the PrepareDbf library of the supervision tool. The code names the namespace in a
// using directive but calls none of its members, so the namespace is all this holds.
namespace PrepareDbf
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
