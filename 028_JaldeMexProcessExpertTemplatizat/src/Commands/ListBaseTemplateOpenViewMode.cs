/*
 * Opens a list's base-template reference read-only. It is bound to right-click, double-click and
 * an input gesture in text lists, and serves as the open action on tiles. Initialize runs the base
 * set-up, then sets read-only mode, the caption and the reference taken from the target. Execute
 * applies the same lock check as the edit-mode command, so even a read-only open is refused with a
 * failed result while the template is locked for editing.
 */
using System.Windows.Input;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.ListBaseTemplateOpenViewMode
    /// </summary>
    [CommandBinding(typeof(ListBaseTemplate), Triggers = CommandTriggers.RightClick | CommandTriggers.InputGesture | CommandTriggers.DoubleClick, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.Start, DisplayOrder = CommandOrderCatalog.DetailsOrder)]
    [KeyInputGestureBinding(KeyData.ToolTip)]
    [CommandBinding(typeof(ListBaseTemplate), Triggers = CommandTriggers.OpenCommand | CommandTriggers.InputGesture | CommandTriggers.DoubleClick, InvokingEnvironment = CommandInvokingEnvironments.Tile, DisplayCategory = CommandOrderCatalog.Start, DisplayOrder = CommandOrderCatalog.DetailsOrder)]
    public class ListBaseTemplateOpenViewMode : ReferenceOpenCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            Mode = EditorMode.ReadOnly;
            DisplayName = Strings.ViewMode;
            // Hard cast, so a target other than a ListBaseTemplate throws here, before Execute's
            // as-check is ever reached.
            Reference = ((ListBaseTemplate)Target).Reference;
        }

        public override Result Execute()
        {
            var reference = Target as ListBaseTemplate;
            // When the template is locked, this returns IsSuccess false and base.Execute is never
            // called. Otherwise the base opens the reference in the mode set during Initialize.
            if (reference != null && reference.IsTemplateLockedForEditing())
            {
                return new Result { IsSuccess = false };
            }

            return base.Execute();
        }
    }
}
