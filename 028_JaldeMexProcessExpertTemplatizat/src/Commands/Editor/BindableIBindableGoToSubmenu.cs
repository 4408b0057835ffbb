/*
 * Registers the BindableGoToSubmenu behaviour unchanged for IBindableObject targets in the model
 * designer's context menu.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Uses the same category 80 and order 15 as BindableBlockGoToSubmenu. Unlike that class, it
    /// adds no exclusion for extended ports.
    /// </summary>
    [CommandBinding(typeof(IBindableObject), CommandTriggers.ContextMenu, CommandInvokingEnvironments.ModelDesigner, DisplayCategory = 80, DisplayOrder = 15)]
    public class BindableIBindableGoToSubmenu : BindableGoToSubmenu
    {
    }
}
