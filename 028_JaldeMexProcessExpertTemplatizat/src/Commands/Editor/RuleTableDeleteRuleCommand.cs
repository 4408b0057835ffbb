/*
 * Deletes a row from a rules table after asking the user to confirm. Initialize builds a DeleteRow
 * model command for the table and row of the first selected target. Handle shows a confirmation
 * naming that row's identifier and executes the command through the context only if the user
 * agrees. Enablement follows the inner command.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(RuleTableRowViewModel), CommandTriggers.Toolbar|CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, SharedBehaviorGroup = "DeleteObjectCommand", DisplayCategory = 90, DisplayOrder = 50)]
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    public class RuleTableDeleteRuleCommand : DeleteCommand
    {
        protected override bool CanExecuteEditorCommand()
        {
            // Depends on Initialize having created the DeleteRow command first.
            return InnerCommand.IsEnabled;
        }

        protected override void Handle()
        {
            // Only the first target is used, so one row is named and deleted even when several are
            // selected.
            RuleTableRowViewModel ruleTableRowViewModel = (RuleTableRowViewModel) AllTargets[0];
            string message = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, ruleTableRowViewModel.Identifier);
            if (GetUserConfirmation(message, null))
            {
                // Runs the inner command through the context instead of the base handler, and only
                // after confirmation; declining leaves the table unchanged.
                Context.Execute(InnerCommand);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            RuleTableRowViewModel ruleTableRowViewModel = (RuleTableRowViewModel)AllTargets[0];

            // Sets the Delete key as this command's hotkey, the same key as its gesture binding
            // attribute.
            Hotkey =  new KeyInputGesture(KeyData.Delete);

            DeleteRow deleteRow = new DeleteRow
            {
                Aggregate = Context.Editor.Aggregate,
                Table = ruleTableRowViewModel.RulesTableViewModel.RuleTable,
                Target = ruleTableRowViewModel.Model,
            };

            InnerCommand = deleteRow;
        }
    }
}
