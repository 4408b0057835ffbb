/*
 * Deletes one or more selected containers in the assignment editor when triggered by a click or
 * the Delete key. Initialize builds the inner DeleteMultiContainer command from the models of all
 * targets, using the primary target's container key, and CanExecute, ValidateVisibility and
 * Execute all read that InnerCommand. Execute asks the user to confirm and marks every target
 * busy. It then runs the inner command through the frame's domain object service, shows any
 * message carried by the result summary, and clears the busy flags when the invocation completes.
 * Enablement and visibility combine each target's IDeletable.CanDelete with the inner command's
 * own state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands
{
    [CommandBinding(typeof(BaseContainerViewModel), CommandTriggers.Click | CommandTriggers.Mouse2Click, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", DisplayOrder = 1, DisplayCategory = 4, SharedBehaviorGroup = "DeleteContainer")]
    [KeyInputGestureBinding(KeyData.Delete)]
    public class DeleteContainer : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Gets or sets the inner command.
        /// </summary>
        /// <value>The inner command.</value>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Gets the user confirmation.
        /// </summary>
        /// <param name="confirmationTitle">The confirmation title.</param>
        /// <param name="confirmationMessage">The confirmation message.</param>
        /// <returns></returns>
        protected bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            // Target is the primary selection; its frame hosts the dialog and provides the
            // graphics lookup.
            var viewModel = (IViewModel)Target;
            // Looked up from the model's runtime type, but only the single-target detail box uses
            // it.
            string graphicKey = viewModel.Frame.Content.Graphics.GetGraphicDesign(viewModel.Model.GetType()).GraphicResourceKey;

            bool userProceedDelete;
            // Several targets get a plain yes/no question; a single target gets a detail box with
            // its identifier and description.
            if (AllTargets.Count > 1)
            {
                userProceedDelete = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame,
                    confirmationMessage,
                    confirmationTitle,
                    ((InteractiveViewModelBase)(BaseContainerViewModel)viewModel).IconResourceKey, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            }
            else
            {
                // If the model is not a ProjectItem, the name and description shown stay empty
                // strings.
                ProjectItem projectItem = viewModel.Model as ProjectItem;
                string name = string.Empty;
                string description = string.Empty;
                if (projectItem != null)
                {
                    name = projectItem.Identifier;
                    description = projectItem.Description;
                }
                MessageBoxDetail details = ViewModelMessageServiceHelper.GetDetailMessageBox(name, description, graphicKey, viewModel.Frame);
                details.OverrideContentFill = true;
                userProceedDelete = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame,
                     confirmationMessage,
                     confirmationTitle,
                     ((InteractiveViewModelBase)(BaseContainerViewModel)viewModel).IconResourceKey, MessageBoxButton.YesNo, detail: details) == MessageBoxResult.Yes;
            }
            // True only when the user answered Yes; any other result means no deletion.
            return userProceedDelete;
        }



        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            AdditionalInfo = TextResources.ActionDelete;
            DisplayName = TextResources.ActionDelete;

            // The inner command receives models rather than view models, so three selected rows
            // give a list of three models.
            List<object> allselectedItems = AllTargets.Select(target => ((IViewModel)target).Model).ToList();
            // InnerCommand is created only when the primary target's model is a Container.
            if (((IViewModel)Target).Model is Container)
            {
                InnerCommand = new JaldeMex.ProcessExpert.Project.Commands.DeleteMultiContainer { AllTargets = allselectedItems, ContainerKey = (((IViewModel)Target).Model as Container).Key };
            }

            IconResourceKey = "IxDelete";
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override Result Execute()
        {
            var viewModel = (IViewModel)Target;
            var target = (IDeletable)Target;
            // A multi-selection uses generic resource text, while a single selection asks the
            // target itself through IDeletable.
            string confirmationMessage = AllTargets.Count > 1 ? TextResources.DeleteMultipleItem : target.ConfirmationMessage();
            string confirmationTitle = AllTargets.Count > 1 ? TextResources.ActionDelete : target.ConfirmationTitle();

            if (GetUserConfirmation(confirmationTitle, confirmationMessage))
            {
                // Every target is cast to IBusyIndicator and flagged busy before the inner command
                // starts.
                foreach (IBusyIndicator selectedItem in AllTargets)
                {
                    selectedItem.IsBusy = true;
                }

                var cmdInvocation = viewModel.Frame.DomainObjectService.ExecuteCommand(InnerCommand);
                // A message is shown only for a ResultObject<ResultSummary> with a non-empty
                // message; the icon is Warning when CompletedWithWarnings is true and Error
                // otherwise.
                cmdInvocation.ProceedWith((res) =>
                {
                    var resultobj = res as ResultObject<JaldeMex.ProcessExpert.Core.ResultSummary>;
                    if (resultobj != null && !string.IsNullOrEmpty(resultobj.Result.Message))
                    {
                        // The report dialog is shown on the frame of the first selected target.
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(((IViewModel)AllTargets[0]).Frame,
                                resultobj.Result.Message,
                                confirmationTitle,
                                ((IViewModel)AllTargets[0]).Frame.IconResourceKey,
                                MessageBoxButton.OK,
                                resultobj.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error,
                                MessageBoxResult.OK);
                    }
                });

                // Clears the busy flag on every target once the invocation completes, so the rows
                // do not stay busy after it finishes.
                cmdInvocation.PostInvocationCompleteHandleBusyStatus(() =>
                {
                    foreach (IBusyIndicator selectedItem in AllTargets)
                    {
                        selectedItem.IsBusy = false;
                    }
                }, false);
            }

            // Returns success at once, also when the user answers No; the deletion outcome arrives
            // only through the callbacks.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Whether command can be executed
        /// </summary>
        /// <returns>Returns true if can execute command</returns>
        public override bool CanExecute()
        {
            // Stops at the first target that refuses and uses its reason; if the second of three
            // refuses, the third is never checked.
            foreach (var target in AllTargets)
            {
                var deleteConfirmation = ((IDeletable)target).CanDelete();
                if (!deleteConfirmation.CanDelete)
                {
                    ReasonIfDisabled = deleteConfirmation.CannotDeleteReason;
                    return false;
                }
            }
            // Once every target allows deletion, the enabled state and its reason come from the
            // inner command.
            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            return InnerCommand.IsEnabled;
        }

        /// <summary>
        /// A single target is hidden when it cannot be deleted. A multi-selection reuses the whole
        /// CanExecute check, so an invalid selection is hidden rather than only disabled.
        /// </summary>
        public override void ValidateVisibility()
        {
            //Single target
            if (AllTargets.Count == 1)
            {
                var viewmodel = (IDeletable)Target;
                var canDelete = viewmodel.CanDelete();

                if (!canDelete.CanDelete)
                {
                    IsVisible = false;
                    return;
                }

                // Both the target's own visibility flag and the inner command's visibility must be
                // true.
                IsVisible = canDelete.IsVisible && InnerCommand.IsVisible;
                return;
            }

            //Multi select
            if (!CanExecute())
            {
                IsVisible = false;
                return;
            }

            // For a multi-selection that passed every check, only the inner command's visibility
            // decides.
            IsVisible = InnerCommand.IsVisible;
        }
    }
}
