// Stand-in for the FaceletsModel library. Only the client copy of GenerateTemplateIdentifier names
// these namespaces, in using directives, and calls none of their members, so the namespaces are all
// this holds.
namespace FaceletsModel.Faces
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
namespace FaceletsModel.Faces.AuxiliaryEntities
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
namespace FaceletsModel.FaceUtilities
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
namespace FaceletsModel.TypeElements
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
namespace FaceletsModel.TypeElements.Inheritance
{
    /// <summary>
    /// Keeps the namespace present for the using directives that name it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
