/*
 * Creates new instances under a container chosen in the assignment editor, but only after the
 * container and its project pass a modification-lock check. Execute casts Target, goes on only
 * when the model is a Container, and sends CheckItemsForModificationLock through the frame's
 * domain object service. The create-instances dialog is opened only from the continuation, and
 * only when the lock check succeeds. Visibility follows the view model's CanCreateInstances flag,
 * while CanExecute always returns true.
 */
using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands
{
    [CommandBinding(typeof(BaseContainerViewModel), CommandTriggers.Click, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", DisplayOrder = 1, DisplayCategory = 0)]
    public class CreateInstance : StaticTargetCommand
    {
        /// <summary>
        /// Set in Execute and read again inside the ProceedWith callback, which can run after
        /// Execute has returned.
        /// </summary>
        private BaseContainerViewModel parentContainer;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            this.AdditionalInfo = CommonResources.Resources.TextResources.CreateInstance;
            this.DisplayName = CommonResources.Resources.TextResources.CreateInstance;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override Result Execute()
        {
            // This direct cast throws if Target has another type; the null check below only
            // handles a null Target.
            parentContainer = (BaseContainerViewModel)Target;

            if (parentContainer != null)
            {
                Container parentCurrentContainer = parentContainer.Model as Container;
                if (parentCurrentContainer != null)
                {
                    // Both the owning project and the container itself are submitted, so a lock on
                    // either one stops the dialog.
                    var allTargets = new List<object>() { parentCurrentContainer.ParentProject, parentCurrentContainer };
                    parentContainer.Frame.DomainObjectService.ExecuteCommand(new JaldeMex.ProcessExpert.Core.Commands.CheckItemsForModificationLock() { AllTargets = allTargets }).ProceedWith((result) =>
                    {
                        if (result.IsSuccess)
                        {
                            CreateInstancesViewModel createInstancevm = new CreateInstancesViewModel(parentContainer, parentContainer.Frame);
                            createInstancevm.ShowCreateInstancesDialog();
                        }
                    });

                }
            }

            // Returns success at once, even when the model was not a Container or the lock check
            // later fails; the dialog is shown only by the callback.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Whether command can be executed
        /// </summary>
        /// <returns>Returns true if can execute command</returns>
        public override bool CanExecute()
        {
            return true;
        }

        public override void ValidateVisibility()
        {
            BaseContainerViewModel viewModel = Target as BaseContainerViewModel;
            // A target that is not a BaseContainerViewModel keeps the command hidden.
            this.IsVisible = viewModel != null ? viewModel.CanCreateInstances : false;
        }
    }
}
