// Namespaces of this work area that its files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands.Yoke
{
    /// <summary>
    /// Like every marker, this class is empty and static, so it gives the namespace a type without
    /// adding behaviour. Because the short name repeats in every namespace, write it fully
    /// qualified if it is ever referenced.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Viewmodels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.BaseLib.UIFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.CommonViews.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Context
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.DataGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.ExplorerSelection
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.ParameterEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Work.Visitor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Foundation
{
    /// <summary>
    /// ClientEssentials.Foundation here and its Diagnostics child below each need their own marker,
    /// because a using directive imports one namespace and none of the namespaces nested under it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.UndoRedo
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Diagnostics
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Instantiation.ContainerFacet
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Instantiation.TypeSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.AssignmentEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper
{
    /// <summary>
    /// The application work area declares a class with this same full name. Two internal classes
    /// sharing one full name compile only when they belong to different assemblies, so moving both
    /// files into one project breaks the build.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.TreeNode
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkAreaFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Foundation.Diagnostics
{
    /// <summary>
    /// The client essentials area also declares this marker, so the same rule about separate
    /// assemblies holds here.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.DocumentPresentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Globalization
{
    /// <summary>
    /// Once a real type is declared in Globalization, or in any other namespace here, its
    /// directives resolve through that type and the marker becomes redundant.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkAreaFramework.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}
