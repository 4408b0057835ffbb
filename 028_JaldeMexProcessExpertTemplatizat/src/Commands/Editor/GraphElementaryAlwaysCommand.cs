/*
 * Switches a port member between required and optional. The member can be an elementary or nested
 * graph view model. The base class first sets the icon and the "switch to" label from the current
 * state. This command then builds an UpdateRuleableMemberProperty that writes the opposite value
 * to the Always property. The member's port element is included so the change is scoped to that
 * port. Visibility depends on the kind of target: elementary members are hidden only for outputs,
 * and nested members defer to the interface editor's rule.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Change optionality flag associated to a given IRulableViewModel
    /// </summary>
    [CommandBinding(typeof(GraphElementaryViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu | CommandTriggers.KeyInput, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 40, DisplayOrder = 10)]
    [CommandBinding(typeof(GraphNestedViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu | CommandTriggers.KeyInput, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 40, DisplayOrder = 10)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F7)]

    public class GraphElementaryAlwaysCommand : GraphRulableValueCommand
    {
        public override void Initialize()
        {
            // Runs first so the icon and label reflect the same Always value that the toggle below
            // inverts.
            base.Initialize();

            IPortChild portChild = (IPortChild)Target;
            
            UpdateRuleableMemberProperty command =
                new UpdateRuleableMemberProperty
                {
                    Aggregate = Context.BaseTemplate,
                    Property = "Always",
                    Value = portChild.Always == RuleType.Required ? RuleType.Optional : RuleType.Required,
                    Element = (Element) portChild.GraphPortViewModel.Model,
                    Ruleable = (IRuleable)portChild.Model,
                };

            InnerCommand = command;
        }

        public override void ValidateVisibility()
        {
            var graphElementaryViewModel = Target as GraphElementaryViewModel;
            if (graphElementaryViewModel != null)
            {
                // Elementary members are hidden when their direction is Output and shown for every
                // other direction.
                IsVisible = graphElementaryViewModel.Direction != DirectionType.Output;
            }
            else
                IsVisible = ((InterfaceEditorViewModel)Context.Editor).CanChangeAlways((IRulableViewModel)Target);
        }
    }
}
