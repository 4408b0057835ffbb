using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Available commands for <see cref="InspectorElementaryDummyViewModel"/>
    /// </summary>
    [CommandBinding(typeof(InspectorElementaryDummyViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = (int)CommandCategory.Design, DisplayOrder = 40)]
    public class InspectorDummyElementaryCreateCommand : EditorMultiCommand
    {
        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // Shares the insert icon with the other create commands; only the target view model
            // differs.
            this.IconResourceKey = "TwsMenuInsert";
            // An edit command, so it is disabled while the template is read-only.
            IsEditCommand = true;
            this.DisplayName = this.AdditionalInfo = Strings.InsertElementary;
        }

        /// <summary>
        /// Executes the command of inserting an elementary from the menu.
        /// </summary>
        protected override void Handle()
        {
            ((InspectorElementaryDummyViewModel)Target).Create();
        }
    }
}
