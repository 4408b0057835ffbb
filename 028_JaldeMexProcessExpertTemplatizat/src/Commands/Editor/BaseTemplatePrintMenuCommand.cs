/*
 * Defines a Print entry in the base template editor's main menu as a CommandGroupContext. Its
 * ExecutionContext is set to the print-menu key.
 */
using System.ComponentModel.Composition;
using Command = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandAttribute;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using CommandVisibility = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandVisibility;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Bound to BaseTemplateEditorViewModel as a main-menu item, category 15, order 56; no key
    /// gesture is attached.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.ModelDesigner, "Tws.MainMenuItem", DisplayCategory = 15, DisplayOrder = 56)]    
    public class BaseTemplatePrintMenuCommand : CommandGroupContext
    {
        /// <summary>
        /// The display name, execution context and icon are assigned before base.Initialize runs,
        /// so base initialization already finds them set.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = FunctionalResource.TextResources.Print;
            ExecutionContext = "Tws.$PrintMenuItem";
            IconResourceKey = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons.IxPrint;

            base.Initialize();
        }
    }
}
