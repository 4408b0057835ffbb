// Namespaces of this work area that its files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands.Yoke
{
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
