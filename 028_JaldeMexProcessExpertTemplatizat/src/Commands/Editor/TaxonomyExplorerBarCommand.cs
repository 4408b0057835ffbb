/*
 * Exposes TaxonomyExplorerShortcutCommand unchanged as an Etri_ViewMenuItem command on
 * TemplateEditorViewModel.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// DisplayOrder 25 falls between parameters (20) and find usages (30) in DisplayCategory 40,
    /// though parameters uses a different menu path string.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Etri_ViewMenuItem, CommandInvokingEnvironments.Etenv_Tool, "Tws.$InspectMenu", DisplayCategory = 40, DisplayOrder = 25)]
    public class TaxonomyExplorerBarCommand : TaxonomyExplorerShortcutCommand
    {
        
    }
}
