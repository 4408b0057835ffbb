/*
 * Exposes the external references tool in the template editor's Inspect menu. All of its behaviour
 * is inherited from ExternalReferencesShortcutCommand: the caption, the role check that enables it
 * and the creation of a pinned ExternalReferencesViewModel.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Data.Geometry;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Enums;

using JaldeMex.ProcessExpert.ClientEssentials.Base;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands.Window;
using JaldeMex.ProcessExpert.ClientEssentials.Framework.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings;

using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Declares no members; only this binding sets it apart, placing it in the Inspect menu at
    /// category 40, order 31, for TemplateEditorViewModel.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.InspectMenu, DisplayCategory = 40, DisplayOrder = 31)]
    public class ExternalReferencesCommand : ExternalReferencesShortcutCommand
    {
    }   
}
