// Namespaces of the instantiation work area that the other work areas import; their types come in
// as the client framework they build on compiles (each namespace holds a marker until then).

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.TemplatePane
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.ToolBox
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}
