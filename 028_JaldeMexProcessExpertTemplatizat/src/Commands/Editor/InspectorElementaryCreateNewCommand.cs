/*
 * Toolbar command on an inspector port member that asks its view model to create a new elementary.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="InspectorPortMemberViewModel"/>
	/// </summary>
	[CommandBinding(typeof(InspectorPortMemberViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Design, DisplayOrder = 40)]
	public class InspectorElementaryCreateNewCommand : EditorMultiCommand
	{
		/// <summary>
		/// Initialize the command.
		/// </summary>
		public override void Initialize()
		{
			// Execute is overridden directly instead of Handle, so the work is done by the single
			// CreateNew call below.
			this.IconResourceKey = "IxTwsxNewElementary";
			IsEditCommand = true;
			this.DisplayName = this.AdditionalInfo = Strings.ElementaryNew;
		}

		/// <summary>
		/// Execute
		/// </summary>
		/// <returns>Command Not executed</returns>
		public override Result Execute()
		{
			((InspectorPortMemberViewModel)Target).CreateNew();
			// No Result object is produced; callers get null whether or not CreateNew created
			// anything.
			return null;
		}
	}
}
