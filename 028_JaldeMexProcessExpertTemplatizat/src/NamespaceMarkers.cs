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

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Actions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.AuxillaryViews
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.ElementToolbar
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.IgParsing
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.Visitors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.Cursors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.VisualDesign
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.YFiles
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Drawings.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.BreadCrumb
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Templatizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Dialog
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Toolbox
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.SubHelpService.SubModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CanvasViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CategoryItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CompositeEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.Templatization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Errors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.FacetEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.PartNavigator
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.PinDef
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.VariableDef.Binding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.RepositoryNavigator
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.TreeViewModelCreators
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Xaml
{
    internal static class NamespaceMarker
    {
    }
}
