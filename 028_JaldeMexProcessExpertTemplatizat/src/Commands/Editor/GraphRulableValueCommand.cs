/*
 * Shared base for commands that toggle a rulable member's Always setting. It marks them as edit
 * commands and picks the icon and label from the current value: Required shows a checked icon and
 * offers "switch to Optional", and anything else shows unchecked and offers "switch to Required".
 * Subclasses must call this Initialize before building their own inner command.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Base Class for all the Always and Relation changing commands
    /// </summary>
    public abstract class GraphRulableValueCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            IRulableViewModel rulableModel = (IRulableViewModel)Target;
            // The icon mirrors the current state, not the state after the switch.
            IconResourceKey = rulableModel.Always == RuleType.Required ? "TwsChecked" : "TwsUnchecked";

            IsEditCommand = true;
            // The label names the target state: a Required member reads as switching to Optional.
            DisplayName = AdditionalInfo = string.Format(CultureInfo.CurrentCulture, Strings.SwitchTo, rulableModel.Always == RuleType.Required ? Strings.Optional : Strings.Required);

        }
    }
}
