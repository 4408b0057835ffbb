// Namespaces the systems work area names in using directives without using any of their types;
// each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.Systems.Querables
{
    /// <summary>
    /// Internal, static and without members: the class only has to exist so that its namespace
    /// holds a type, it adds nothing to the assembly's public surface, and it can't be
    /// instantiated.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Operation
{
    /// <summary>
    /// Every marker has the same name, NamespaceMarker, and they don't clash because each one is
    /// qualified by its own namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DomainTypeSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.MessageBox
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FrameworkService
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.Resources.KeyboardStatusHandler
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.ApplicationInstanceBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.DataContractExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Domain
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Reflection
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.System
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Resources.Strings
{
    internal static class NamespaceMarker
    {
    }
}
