using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="AddEnumerationsDialogViewModel"/>
	/// </summary>
	[CommandBinding(typeof(AddEnumerationsDialogViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Design, DisplayOrder = 50)]
	public class ParameterCreateEnumerationCommand : EditorMultiCommand
	{
		/// <summary>
		/// Initialize the command.
		/// </summary>
		public override void Initialize()
		{
			this.IconResourceKey = "TwsMenuInsert";
			// An edit command, so it is disabled while the template is read-only.
			IsEditCommand = true;
			this.DisplayName = this.AdditionalInfo = Strings.AddEnumeration;
		}

		/// <summary>
		/// Executes the add enumeration.
		/// </summary>
		protected override void Handle()
		{
			((AddEnumerationsDialogViewModel)Target).ExecuteAddEnumeration();
		}

		/// <summary>
		/// Determines whether the virtual parameters is visible.
		/// </summary>
		/// <returns></returns>
		protected override bool IsVisibleCommand()
		{
			//Disable this command for Virtual parameters since enumerations are not editable in their instance Elementary
			if (((AddEnumerationsDialogViewModel)Target).Model is DeferredParameter)
			{
				// A deferred parameter's enumerations cannot be edited in its instance elementary,
				// so the command is hidden for it rather than disabled.
				return false;
			}
			// Other parameters fall back to the inherited visibility rule.
			return base.IsVisibleCommand();
		}
	}
}
