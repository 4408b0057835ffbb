// Namespaces this part's files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SelectionContext
{
    /// <summary>
    /// Without this marker, files importing SelectionContext fail to compile unless another type of
    /// that namespace is visible to them.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Project.Contract.Queries
{
    /// <summary>
    /// Distinct from Project.Contract.Queries further down, which has its own marker; a using for
    /// one does not resolve the other.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Contract.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Contract.DataGridControlling
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Contract.AssignmentEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Project.Contract.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Project.ClusterArchitecture
{
    /// <summary>
    /// Internal and static like the rest: invisible to other assemblies and never instantiated.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Contract.Framework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Client.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Client.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.StandardResult.Model
{
    /// <summary>
    /// Holds no members, so a file importing StandardResult.Model gains only the name
    /// NamespaceMarker, which becomes ambiguous once a second marked namespace is imported.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Project.Repository
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Project.DataContracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DomainObjectInterface.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Injection
{
    /// <summary>
    /// Nothing runs for it: no static constructor, no fields, no methods.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.DataContracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.ValidationEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SearchControlHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MVVM
{
    /// <summary>
    /// Like every marker it is a real type of this assembly, so scans through Assembly.GetTypes
    /// meet it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.Services
{
    /// <summary>
    /// FileManagement.Services needs its own marker: a type placed in a parent such as
    /// FileManagement would not make this namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.DataObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Adapter
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor.HierarchyExplorerPane
{
    /// <summary>
    /// Can be removed once another type in HierarchyExplorerPane is visible to every importing
    /// file; before that, removing it breaks their builds.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
