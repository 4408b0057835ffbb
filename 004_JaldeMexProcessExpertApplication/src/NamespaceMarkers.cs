// Namespaces the application work area names in using directives without using any of their types;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.Application.Factories
{
    /// <summary>
    /// Empty and static, so it cannot be instantiated and adds no behaviour. Any type in this
    /// namespace would satisfy the directive, so the marker can go once real code is declared here.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Application.Modeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Controls.Connector
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Styles
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.StringExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonWorkArea
{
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

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper
{
    /// <summary>
    /// The project work area declares a class with this same full name. Because both are internal,
    /// the two compile only while they sit in different assemblies.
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

namespace JaldeMex.ProcessExpert.Templatization.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Branding.Constants
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonWorkArea.Instantiation.DomainCommands
{
    /// <summary>
    /// A using directive imports only the namespace it names, not the ones nested under it, so
    /// CommonWorkArea above and this namespace below it each keep their own marker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
