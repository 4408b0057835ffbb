/*
 * Toggles the Always setting on included, include and deferred port view models. It reuses the
 * base class's icon and label, then wraps an UpdateRuleableProperty model command that writes the
 * inverted value. Unlike the graph member variant, no port element is passed, so the update
 * applies to the rulable model alone.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Change optionality flag associated to a given IRulableViewModel
    /// </summary>
    [CommandBinding(typeof(GraphIncludedPortViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu | CommandTriggers.KeyInput, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 40, DisplayOrder = 10)]
    [CommandBinding(typeof(GraphIncludeViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu | CommandTriggers.KeyInput, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 40, DisplayOrder = 10)]
    [CommandBinding(typeof(GraphDeferredPortViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu | CommandTriggers.KeyInput, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 40, DisplayOrder = 10)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F7)]

    public class RulableAlwaysCommand : GraphRulableValueCommand
    {
        public override void Initialize()
        {
            // Sets the label from the same current value that the toggle below inverts, keeping
            // the text and the action consistent.
            base.Initialize();

            IRulableViewModel rulableModel = (IRulableViewModel) Target;
            
            UpdateRuleableProperty command =
                new UpdateRuleableProperty
                {
                    Aggregate = Context.BaseTemplate,
                    Property = "Always",
                    Value = rulableModel.Always == RuleType.Required ? RuleType.Optional : RuleType.Required,
                    Ruleable = (IRuleable)rulableModel.Model,
                };

            InnerCommand = command;
        
        }
    }
}
