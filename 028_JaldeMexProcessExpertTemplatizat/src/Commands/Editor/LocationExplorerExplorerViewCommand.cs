/*
 * Exposes LocationExplorerShortcutCommand unchanged as an Etri_ViewMenuItem command. Unlike the
 * sibling view-menu commands, which bind to TemplateEditorViewModel, it is bound to
 * BaseTemplateEditorViewModel.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.Etri_ViewMenuItem, CommandInvokingEnvironments.Etenv_Tool, "Tws.$ViewMenuItem", DisplayCategory = 1, DisplayOrder = 80)]
    public class LocationExplorerExplorerViewCommand : LocationExplorerShortcutCommand
    {
        
    }
}
