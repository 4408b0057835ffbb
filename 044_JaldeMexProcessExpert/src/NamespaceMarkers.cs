// Namespaces this part's files import without using a type of them; each holds a
// marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Support
{
    /// <summary>
    /// Each marker below exists only so its namespace holds a type; removing one breaks files
    /// importing that namespace unless another of its types is visible to them.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Source.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.PresentationFramework.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.PresentationFramework.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Queries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Queries.Values
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Enums.TypeConverter
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Interfaces.Wizards
{
    /// <summary>
    /// Interfaces.Wizards is nested under Interfaces; a using for Interfaces does not bring in
    /// types placed here.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Wizard
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Templatization.DataContracts
{
    /// <summary>
    /// Static and internal: no instances, no visibility outside this assembly, and no code of its
    /// own to run.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
