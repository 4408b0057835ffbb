/*
 * Deletes the selected explorer items after a Yes/No confirmation. Execute picks a generic message
 * for several targets or the item's own message for one, marks items busy, lets GetDeletableItems
 * prepare the inner command, and sends it through the frame's domain object service. When the call
 * proceeds, OnDeleted runs and any summary message is shown; once it completes, the busy flags are
 * cleared again. Both subclass hooks are empty here.
 */
using System;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Deletes one or more explorer items after the user has confirmed the deletion.
    /// </summary>
    public class MultiDeleteExplorerItem : MultitargetDeleteCommand
    {
        /// <summary>
        /// Command execution implementation.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            IViewModel viewModel = (IViewModel)Target;
            IDeletable execEvent = (IDeletable)Target;

            // With two or more targets the generic multiple-item text is used; with one, the
            // IDeletable target supplies its own message and title.
            string confirmationMessage = AllTargets.Count > 1
                ? TextResources.DeleteMultipleItem
                : execEvent.ConfirmationMessage();

            string confirmationTitle = AllTargets.Count > 1
                ? TextResources.ActionDelete
                : execEvent.ConfirmationTitle();

            if (GetUserConfirmation(confirmationTitle, confirmationMessage))
            {
                // Busy flags go on all targets only when LazyItemList is empty; otherwise only the
                // lazy items are marked, and the same rule clears them afterwards.
                if (LazyItemList.Count <= 0)
                {
                    AllTargets.ForEach(t =>
                    {
                        ((IBusyIndicator)t).IsBusy = true;
                    });
                }
                else
                {
                    LazyItemList.ForEach(t =>
                    {
                        ((IBusyIndicator)t).IsBusy = true;
                    });
                }
                
                // Runs before ExecuteCommand so that an override can build InnerCommand from the
                // deletable items.
                GetDeletableItems();
                var invocation = viewModel.Frame.DomainObjectService.ExecuteCommand(InnerCommand);
                invocation.HandleFaults(res => { });
                invocation.ProceedWith(
                    delegate(Result res)
                    {
                        // OnDeleted runs before any message, whatever the result holds.
                        OnDeleted();
                        var resSummary = res as ResultObject<ResultSummary>;
                        // A message is shown only when the result is a ResultObject<ResultSummary>
                        // with a non-empty message; CompletedWithWarnings selects a warning icon,
                        // otherwise an error icon is used.
                        if (resSummary != null && !String.IsNullOrEmpty(resSummary.Result.Message))
                        {
                            // The frame may be null, in which case no icon key is passed.
                            var targetFrame = GetTargetFrame();
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(targetFrame,
                                resSummary.Result.Message, confirmationTitle, targetFrame?.IconResourceKey,
                                MessageBoxButton.OK,
                                resSummary.Result.CompletedWithWarnings
                                    ? MessageBoxImage.Warning
                                    : MessageBoxImage.Error);
                        }
                    });
                // Registered for the end of the invocation; it clears the busy flags set above.
                invocation.PostInvocationCompleteHandleBusyStatus(() =>
                    {
                        if (LazyItemList.Count <= 0)
                        {
                            AllTargets.ForEach(t =>
                            {
                                ((IBusyIndicator)t).IsBusy = false;
                            });
                        }
                        else
                        {
                            LazyItemList.ForEach(t =>
                            {
                                ((IBusyIndicator)t).IsBusy = false;
                            });
                        }   
                    });
            }

            // Success is reported even when the user declines, and before the deletion has
            // finished.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Do something after certain delete operation.
        /// </summary>
        protected virtual void OnDeleted()
        {

        }

        /// <summary>
        /// Customized get deletable items. Firstly, get deletable items collections, then initialize innercommand.
        /// </summary>
        protected virtual void GetDeletableItems()
        {

        }

        /// <summary>
        /// Returns the frame of the first target that is a view model with a frame, or null when no
        /// target has one.
        /// </summary>
        private IViewFrame GetTargetFrame()
        {
            object frame = AllTargets.FirstOrDefault(x => x is IViewModel && x as IViewModel != null && (x as IViewModel).Frame != null);
            if (frame == null)
            {
                return null;
            }

            return ((IViewModel)frame).Frame;
        }


        /// <summary>
        /// The dialog offers Yes and No and defaults to No, so only an explicit Yes confirms;
        /// several targets show the frame's icon, a single target shows its own.
        /// </summary>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var viewModel = (IExplorerTreeItemViewModel)Target;
            var messageBoxImageUri = AllTargets.Count > 1 ? viewModel.Frame.IconResourceKey : viewModel.IconResourceKey;
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                viewModel.Frame, confirmationMessage ,confirmationTitle, messageBoxImageUri, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
        }
    }
}
