/*
 * Redoes the last undone change in the base template editor, reached by Ctrl+Y or a main-menu
 * entry. Handle delegates to the target view model's Redo. CanExecuteEditorCommand asks CanRedo
 * and keeps the extra-info text in step with the answer.
 */
using System.ComponentModel.Composition;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Ctrl+Y pairs with the key-binding attribute below. The menu binding sits in category 36 at
    /// order 32, right after undo (31).
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Ctrl, KeyData.Y)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.KeyBinding, CommandInvokingEnvironments.ModelDesigner)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.ModelDesigner, "Tws.$MainMenu", DisplayCategory = 36, DisplayOrder = 32)]
    public class BaseTemplateRedoCommand : EditorMultiCommand
    {
        #region Command Members
        /// <summary>
        /// AdditionalInfo starts with the redo text; CanExecuteEditorCommand later resets or clears
        /// it on each check.
        /// </summary>
        public override void Initialize()
        {

            IconResourceKey = Icons.IxRedo;
            IsEditCommand = true;
            DisplayName = FunctionalResource.TextResources.Redo;
            AdditionalInfo = Resource.Redo;
        }

        /// <summary>
        /// The hard cast requires the target to be a BaseTemplateEditorViewModel; any other type
        /// throws InvalidCastException.
        /// </summary>
        protected override void Handle()
        {
            ((BaseTemplateEditorViewModel)Target).Redo();
        }

        /// <summary>
        /// Availability comes entirely from the view model's CanRedo, with this command adding no
        /// conditions of its own.
        /// </summary>
        protected override bool CanExecuteEditorCommand()
        {
            bool result = ((BaseTemplateEditorViewModel)Target).CanRedo();

            // The extra-info text is restored when redo is possible and set to null when it is
            // not, so it changes on every availability check.
            this.AdditionalInfo = result ? Resource.Redo : null;

            return result;
        }
        #endregion
    }
}
