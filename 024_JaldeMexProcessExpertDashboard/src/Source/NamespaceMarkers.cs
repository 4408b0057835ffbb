// Namespaces the code names in using directives; each holds a marker so that the using directives resolve.
namespace JaldeMex.ProcessExpert.Dashboard.Source.Authentication
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Dashboard.Source.Layout.Sidebar
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Dashboard.Source.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Dashboard.Source.System_Backup
{
    internal static class NamespaceMarker
    {
    }
}

