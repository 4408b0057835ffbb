/*
 * Deletes a single item after user confirmation, combining the target's own delete checks with a
 * core Delete command that Initialize builds over the target's model.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Collections.Generic;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public class SingleTargetDeleteCommand : StaticTargetCommand, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand
        {
            get;
            set;
        }

        public override Result Execute()
        {
            IDeletable target = this.Target as IDeletable;
            // Declining the confirmation skips the deletion but still returns success.
            if (this.GetUserConfirmation(target.ConfirmationTitle(),target.ConfirmationMessage()))
            {
                target.GetDeletor().Delete(new List<IDeletable> { target }, this.InnerCommand);
            }

            return new Result() { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            // The target's own refusal takes precedence and supplies the disabled reason; only
            // after it passes do the inner command's reason and enabled state apply.
            DeleteConfirmationData confirmationData = ((IDeletable)this.Target).CanDelete();
            if (!confirmationData.CanDelete)
            {
                ReasonIfDisabled = confirmationData.CannotDeleteReason;
                return false;
            }

            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;

            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            // Target must be an IViewModel, and its Model becomes the inner command's target.
            IViewModel target = this.Target as IViewModel;
            this.DisplayName = TextResources.ActionDelete;
            this.InnerCommand = new Core.Commands.Delete()
            {
                Target = target.Model
            };
            this.AdditionalInfo = TextResources.ActionDelete;
            this.IconResourceKey = "IxDelete";
        }

        public override void ValidateVisibility()
        {
            DeleteConfirmationData data = ((IDeletable)this.Target).CanDelete();

            // Visible only when both the target and the inner command allow it.
            this.IsVisible = data.IsVisible && this.InnerCommand.IsVisible;
        }

        /// <summary>
        /// Blocking Yes/No prompt on the target's frame with No as the default; returns true only
        /// for Yes.
        /// </summary>
        protected virtual bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            IViewModel viewModel = this.Target as IViewModel;
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, 
                confirmationMessage,
                confirmationTitle,                
                viewModel.Frame.IconResourceKey,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No) == MessageBoxResult.Yes;
        }
    }
}
