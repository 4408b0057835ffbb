/*
 * Deletes asset workspaces from the navigation tree and is bound to the Delete key and to the
 * execute and query-state triggers on workspace view models. Initialize builds a MultitargetDelete
 * over the models of every deletable target. Execute later hands that inner command, together with
 * the deletable targets, to the deletor of one chosen target once the user confirms. Visibility
 * follows CanExecute, which requires the target, or any of the targets, to be an
 * AssetWorkSpaceViewmodel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Commands
{
    /// <summary>
    ///  Command for deleting asset workspaces
    /// </summary>
    [CommandBinding(typeof(WorkSpaceViewModel), CommandTriggers.Execute, CommandInvokingEnvironments.VerticalNavigationTree, DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    [CommandBinding(typeof(WorkSpaceViewModel), CommandTriggers.QueryState, CommandInvokingEnvironments.VerticalNavigationTree, DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    [KeyInputGestureBinding(FoundationEssentials.Commands.KeyData.Delete)]
    public class DeleteWorkSpace : StaticMultitargetCommand
    {
        public UserCommand InnerCommand { get; set; }

        public override bool CanExecute()
        {
            return Target is AssetWorkSpaceViewmodel || AllTargets.OfType<AssetWorkSpaceViewmodel>().Any();
        }

        public override Result Execute()
        {
            AssetWorkSpaceViewmodel target = Target as AssetWorkSpaceViewmodel;
            // When the invoked target is a workspace root, the first workspace among all targets
            // drives the confirmation and the deletion.
            if (Target is AssetWorkSpaceRootViewModel)
                target = AllTargets.OfType<AssetWorkSpaceViewmodel>().FirstOrDefault();
            if (target != null)
            {
                IDeletable deletableTarget = target;
                // Confirmation message changes based on the number of instances getting deleted
                string confirmationMessage = (AllTargets.Count > 1) ? TextResources.DeleteMultipleItem : deletableTarget.ConfirmationMessage();
                string confirmationTitle = (AllTargets.Count > 1) ? TextResources.ActionDelete : deletableTarget.ConfirmationTitle();
                // The target count goes to the confirmation call, and declining deletes nothing.
                if (target.GetUserConfirmation(confirmationTitle, confirmationMessage, AllTargets.Count))
                {
                    // Only the chosen target's deletor runs, but it receives every deletable
                    // target and the InnerCommand set in Initialize.
                    deletableTarget.GetDeletor().Delete(AllTargets.OfType<IDeletable>().ToList(), InnerCommand);
                }
            }
            // Success is reported even when nothing was deleted or the user declined.
            return new Result() { IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = TextResources.Delete;
            IconResourceKey = "IxDelete";
            // Each deletable target is cast to IViewModel so that its model can be collected.
            List<object> targetModels = AllTargets.OfType<IDeletable>().Select(target => (object)((IViewModel)target).Model).ToList();
            InnerCommand = new MultitargetDelete() { AllTargets = targetModels };
        }

        public override void ValidateVisibility()
        {
            IsVisible = CanExecute();
        }
    }
}
