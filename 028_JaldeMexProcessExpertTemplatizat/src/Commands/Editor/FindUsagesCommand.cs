/*
 * Exposes the inherited FindUsagesShortcutCommand behaviour unchanged as an Etri_ViewMenuItem
 * command on TemplateEditorViewModel.
 */
using System.ComponentModel;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// DisplayOrder 30 in DisplayCategory 40 orders it after the taxonomy entry (25), which uses
    /// the same menu path string.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Etri_ViewMenuItem, CommandInvokingEnvironments.Etenv_Tool, "Tws.$InspectMenu", DisplayCategory = 40, DisplayOrder = 30)]
    public class FindUsagesCommand : FindUsagesShortcutCommand
    {
        
    }
}
