using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Change the mode of the <see cref="BaseTemplateEditorViewModel"/> to editable.
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Shift, KeyData.E)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, "Tws.$MainMenu", DisplayCategory = 30, DisplayOrder = 20)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.SecondaryLeftClick, CommandInvokingEnvironments.EditorWindow, null)]            
    public class BaseTemplateEditorChangeModeCommand : EditorMultiCommand
    {
        /// <summary>
        /// Initialize the command properties.
        /// </summary>
        public override void Initialize()
        {
            // The icon, name and tooltip are fixed; the command has no state to work out at setup.
            this.IconResourceKey = "IxTwsxEdit";
            this.DisplayName = Strings.EditModeChange;
            this.AdditionalInfo = Strings.MsgxChangeToEdit;
        }

        /// <summary>
        /// Execute the command to change the mode of the editor.
        /// </summary>
        protected override void Handle()
        {
            ((BaseTemplateEditorViewModel)Target).ChangeEditorMode(EditorMode.Edit);
        }

        /// <summary>
        /// If the editor is in Readonly it is possible to trigger the current command.
        /// </summary>
        public override void ValidateVisibility()
        {
            // Shown only while the editor is read-only, so once it has switched to edit mode the
            // command is hidden rather than disabled.
            this.IsVisible = (Context.Editor.Mode == EditorMode.ReadOnly);
        }
    }
}
