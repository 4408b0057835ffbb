/*
 * Exposes ParametersShortcutCommand unchanged as an Etri_ViewMenuItem command on
 * TemplateEditorViewModel.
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
    /// <summary>
    /// It sits in DisplayCategory 40 with DisplayOrder 20, but under its own menu path string,
    /// unlike the find-usages and taxonomy entries.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Etri_ViewMenuItem, CommandInvokingEnvironments.Etenv_Tool, "Tws.$MainMenu", DisplayCategory = 40, DisplayOrder = 20)]
    public class ParametersCommand : ParametersShortcutCommand
    {
    }
}
