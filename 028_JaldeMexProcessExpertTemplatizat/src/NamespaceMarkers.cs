// Namespaces the templatization work area (part 028) names in using directives without using any of
// their types yet; each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ElementsViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ToolPresentation
{
    internal static class NamespaceMarker
    {
    }
}
