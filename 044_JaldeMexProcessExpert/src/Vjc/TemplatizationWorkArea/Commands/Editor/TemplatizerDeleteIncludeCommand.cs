using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using TemplatizationContext = JaldeMex.ProcessExpert.TemplatizationWorkArea.Context.TemplatizationContext;
using TemplatizerViewModel = JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels.TemplatizerViewModel;
using VjcTemplatizerViewModel = JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels.VjcTemplatizerViewModel;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Command to remove an include project
    /// </summary>
    [CommandBinding(typeof(VjcTemplatizerViewModel), elementName: "Tws.$MainMenu", designOnly: false, SharedBehaviorGroup = "DeleteIncludeCommand", DisplayOrder = 50, DisplayCategory = 90)]
    [KeyInputGestureBindingAttribute(ModifierKeys.None, KeyData.Delete)]
    public class TemplatizerDeleteIncludeCommand : DeleteCommand
    {
        /// <summary>
        /// Target View Model
        /// </summary>
        public new TemplatizerViewModel Target
        {
            get
            {
                // The command is bound to the Vjc view model, but it acts on the frame that owns
                // it; this is null when the owner is not a TemplatizerViewModel.
                return ((VjcTemplatizerViewModel)base.Target).OwnerFrameViewModel;
            }
        }

        /// <summary>
        /// command can only be exectued when some data collections criteria are met
        /// </summary>
        /// <returns>true if command can be executed</returns>
        protected override bool CanExecuteEditorCommand()
        {
            // Stays disabled unless Initialize built an inner command, which only happens for a
            // selected root item, and that command reports itself enabled.
            return InnerCommand != null && InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Inherits from base. Sets inner command to call when it is confirmed.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Only a root selection is treated as an include project; any other selection leaves
            // InnerCommand unset, so the command cannot execute.
            var selectedObject = Target.MasterSelected;
            if (selectedObject != null && selectedObject.IsRoot == true)
            {
                InnerCommand = new RemoveIncludeProject
                {
                    Content = Target.MasterSelected.Model as Content
                };
            }
        }

        /// <summary>
        /// Executes a "delete" command to the server and updates the model on local.
        /// </summary>
        protected override void Handle()
        {
            // Assumes the selection still holds a Content model; the name is read only for the
            // single-item message.
            string deletedItemName = ((Content)this.Target.MasterSelected.Model).Identifier;

            // With more than one target a generic message is shown, so no single name is formatted
            // into it.
            string confirmationMsg = AllTargets.Count > 1 ? TextResources.DeleteMultipleItem : string.Format(CultureInfo.CurrentUICulture, TextResources.DeleteConfirmationMessage, deletedItemName);
            if (GetUserConfirmation(confirmationMsg, null))
            {
                // The remove runs on the server only after a Yes answer; a No leaves the model
                // untouched.
                Context.ViewFrame.DomainObjectService.ExecuteCommand(InnerCommand)
                    .HandleFaults(HandleFaults);
            }
        }

        /// <summary>
        /// Handles thrown exceptions during Remove command
        /// </summary>
        /// <param name="commandResult">Command Result</param>
        private void HandleFaults(Result commandResult)
        {
            // The name is read from the current selection when the fault arrives, which may differ
            // from the one confirmed if the selection changed meanwhile.
            string deletedItemName = ((Content)this.Target.MasterSelected.Model).Identifier;
            // Only an aborted operation is reported to the user; other faults pass through this
            // handler silently.
            if (commandResult.Fault is AbortOperationFault)
            {
                ((TemplatizationContext)Context).ShowDetailedMessageBlockingAll(
                    string.Format(VjcTemplatizationTexts.UnableToRemoveInclude, deletedItemName),
                    string.Format(VjcTemplatizationTexts.UnableToDeleteTheProjectReason, Environment.NewLine, commandResult.Fault.Message),
                    new MessageDialog { CommandHeader = TextResources.ActionDelete, AssociatedTargets = new List<object> { Context.AggregateViewModel } },
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Displays a dialog with the delete confirmation and the affected elements if any
        /// </summary>
        /// <param name="confirmationMessage">the conrimation message</param>
        /// <param name="detail">additional detail shown with the message</param>
        /// <remarks>this copy is here to avoid modify original command</remarks>
        /// <returns>true if accepted</returns>
        protected override bool GetUserConfirmation(string confirmationMessage, object detail)
        {
            // Defaults to No, so dismissing the dialog without a choice never deletes.
            return ((TemplatizationContext)Context).ShowMessageBlockingAll(confirmationMessage, new MessageDialog { CommandHeader = TextResources.ActionDelete, AssociatedTargets = new List<object> { Context.AggregateViewModel } },
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detail) == MessageBoxResult.Yes;
        }
    }
}
