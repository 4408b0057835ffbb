using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="AddEnumerationsDialogViewModel"/>
	/// </summary>
	[CommandBinding(typeof(AddEnumerationsDialogViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Delete, DisplayOrder = 50)]
	public class ParameterDeleteEnumerationCommand : EditorMultiCommand
	{
		/// <summary>
		/// Initialize the command.
		/// </summary>
		public override void Initialize()
		{
			// Has no visibility override, unlike the add command, so it also appears for deferred
			// parameters.
			this.IconResourceKey = "IxDelete";
			// An edit command, so it is disabled while the template is read-only.
			IsEditCommand = true;
			this.DisplayName = this.AdditionalInfo = Strings.RemoveEnumeration;
		}

		/// <summary>
		/// Executes the removal of the enumeration.
		/// </summary>
		protected override void Handle()
		{
			((AddEnumerationsDialogViewModel)Target).ExecuteRemoveEnumeration();
		}
	}
}
