/*
 * Opens a list's base-template reference in edit mode, from the context menu or the Alt+D gesture.
 * Initialize lets the base set itself up first, then sets the caption, the edit mode and the
 * reference taken from the target. Execute refuses with a failed result when the template is
 * locked for editing and otherwise defers to the base open.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.ListBaseTemplateOpenEditMode
    /// </summary>
    [CommandBinding(typeof(ListBaseTemplate), Triggers = CommandTriggers.RightClick | CommandTriggers.InputGesture, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.Start, DisplayOrder = CommandOrderCatalog.DetailsOrder + 1)]
    [KeyInputGestureBinding(ModifierKeys.Alt, KeyData.D)]
    public class ListBaseTemplateOpenEditMode : ReferenceOpenCommand
    {
        public override void Initialize()
        {
            // Base set-up runs first, so the caption, mode and reference assigned after it take
            // precedence over anything it sets.
            base.Initialize();
            DisplayName = Strings.EditMode;
            Mode = EditorMode.Edit;
            // Hard cast, so a target that is not a ListBaseTemplate throws here during
            // initialization.
            Reference = ((ListBaseTemplate)Target).Reference;
        }

        public override Result Execute()
        {
            var reference = Target as ListBaseTemplate;
            // A target that is not a ListBaseTemplate skips the lock check and opens normally. A
            // locked template returns IsSuccess false without calling the base.
            if (reference != null && reference.IsTemplateLockedForEditing())
            {
                return new Result { IsSuccess = false };
            }

            return base.Execute();
        }
    }
}
