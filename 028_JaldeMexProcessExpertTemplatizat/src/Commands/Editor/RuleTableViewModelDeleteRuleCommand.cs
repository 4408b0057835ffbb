/*
 * Deletes a rule row from a rules table after the user confirms. Initialize prepares a DeleteRow
 * server command for the first selected row, aimed at the row's model, the editor's aggregate and
 * the row's rule table; Handle asks for confirmation naming a row and then runs that prepared
 * command through the context.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="RulesTableViewModel"/>
	/// </summary>
	[CommandBinding(typeof(RulesTableViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Delete, DisplayOrder = 50)]
	public class RuleTableViewModelDeleteRuleCommand : DeleteCommand
	{
        /// <summary>
        /// Determines whether at least one row is selected.
        /// </summary>
	    protected override bool CanExecuteEditorCommand()
        {
            // A null or empty selection keeps the command disabled.
            return ((RulesTableViewModel)Target).SelectedRows != null && ((RulesTableViewModel)Target).SelectedRows.Any();
        }

        /// <summary>
        /// Executes the removal of the table.
        /// </summary>
        protected override void Handle()
		{
            // Only the first selected row is used, even when several are selected; this reads the
            // selection again, while InnerCommand holds the row chosen in Initialize.
            RuleTableRowViewModel row = (RuleTableRowViewModel) ((RulesTableViewModel)Target).SelectedRows.FirstOrDefault();
            if (row != null)
            {
                string message = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, row.Identifier);
                // A declined confirmation leaves the table unchanged.
                bool confirmation = base.GetUserConfirmation(message, null);
                if (confirmation)
                {
                    // The deletion runs through the context, not by calling InnerCommand directly.
                    Context.Execute(InnerCommand);
                }
            }
		}

		/// <summary>
		/// Initialize command.
		/// </summary>
		public override void Initialize()
		{
		    base.Initialize();
			var selectedRows = ((RulesTableViewModel) Target).SelectedRows;
			// A null selection gives a null row without calling FirstOrDefault; a non-null first
			// item must be a RuleTableRowViewModel or the cast throws.
			RuleTableRowViewModel row = selectedRows != null ? (RuleTableRowViewModel)selectedRows.FirstOrDefault() : null;
		    // Without a selected row no DeleteRow is built, and CanExecuteEditorCommand reports
		    // false in that case as well.
		    if (row != null)
		    {
		        InnerCommand = new DeleteRow()
		        {
		            Target = row.Model,
		            Aggregate = this.Context.Editor.Aggregate,
		            Table = row.RulesTableViewModel.RuleTable
		        };
		    }
		}
	}
}
