using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="RulesTableViewModel"/>
	/// </summary>
	[CommandBinding(typeof(RulesTableViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Design, DisplayOrder = 60)]
	public class RuleTableCreateRuleCommand : EditorMultiCommand
	{
		/// <summary>
		/// Initialize the command.
		/// </summary>
		public override void Initialize()
		{
			this.IconResourceKey = "TwsMenuInsert";
			// An edit command, so it is disabled while the template is read-only; the rule itself
			// is created by the view model.
			IsEditCommand = true;
			this.DisplayName = this.AdditionalInfo = Strings.InsertRule;
		}
		
        /// <summary>
        /// Executes the creation of a new rule in the <see cref="RulesTableViewModel" />
        /// </summary>
		protected override void Handle()
		{
            ((RulesTableViewModel)Target).CreateNewRule();
        }
	}
}
