/*
 * Adds a second entry for the external references tool, in the editor's View menu at category 1,
 * order 61, with all behaviour inherited from ExternalReferencesShortcutCommand.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, "Tws.$ViewMenuItem", DisplayCategory = 1, DisplayOrder = 61)]
    public class TemplateExternalReferencesNavigatorCommand : ExternalReferencesShortcutCommand
    {
    }
}
