/*
 * Removes the selected instances from the link editor when Delete is pressed with no modifiers.
 * All selected InstanceViewModel targets go to the frame's FrameViewModel in one call.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.VisibleKeyboardTrigger, CommandInvokingEnvironments.All, "LinkEditor", false,
        DisplayCategory = 1, DisplayOrder = 2, SharedBehaviorGroup = "Delete")]
    public class RemoveLinksOnInstanceRemove : StaticMultitargetCommand
    {
        /// <summary>
        /// Fails if any target is the center node. Edit mode is also needed, but it is read from
        /// the primary Target only. For example, selecting two instances where one is the center
        /// node disables the command.
        /// </summary>
        public override bool CanExecute()
        {
            return !((List<object>) AllTargets).Any(target => ((InstanceViewModel) target).IsCenterNode) && ((InstanceViewModel) Target).EditMode;
        }

        public override void Initialize()
        {
            DisplayName = ApplicationTextResources.RemoveInstance;
            AdditionalInfo = ApplicationTextResources.LinkEditorTooltipRemoveInstance;
        }

        public override Result Execute()
        {
            ((FrameViewModel)((InstanceViewModel)Target).Frame.Content).RemoveInstances(((List<object>)AllTargets).OfType<InstanceViewModel>().ToList());

            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Visibility follows CanExecute, so the command is hidden whenever it cannot run.
        /// </summary>
        public override void ValidateVisibility()
        {
            IsVisible = CanExecute();
        }
    }
}
