/*
 * Deletes one or more selected items after asking the user to confirm. Initialize unwraps
 * LazyItemViewModel targets into their view models, keeps the wrappers in LazyItemList, and builds
 * a core MultitargetDelete inner command over the targets' models. CanExecute and
 * ValidateVisibility combine each target's own delete check with that inner command. Execute hands
 * the whole selection to the deletor of the primary target.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public class MultitargetDeleteCommand : StaticMultitargetCommand, IWellKnownCommandHolder
    {

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed. Ok to suppress")]
        protected List<LazyItemViewModel> LazyItemList { get; set; }

        public UserCommand InnerCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Reading this replaces LazyItemList with the wrappers found, so after Initialize the list
        /// is non-null even when it is empty.
        /// </summary>
        List<object> CommandTargets
        {
            get
            {
                LazyItemList = new List<LazyItemViewModel>();
                List<object> airlist = new List<object>();
                foreach (object opco in AllTargets)
                {
                    var lazyItem = opco as LazyItemViewModel;
                    airlist.Add(lazyItem != null ? lazyItem.ViewModel : opco);
                    if (lazyItem != null)
                    {
                        LazyItemList.Add(lazyItem);
                    }
                }
                return airlist;
            }

        }        

        /// <summary>
        /// Unwraps the primary target the same way CommandTargets unwraps each target.
        /// </summary>
        object CommandTarget
        {
            get
            {
                var lazyItem = Target as LazyItemViewModel;
                return lazyItem == null ? Target : lazyItem.ViewModel;
            }
        }

        public override Result Execute()
        {
            IDeletable target = this.Target as IDeletable;
            // With one target its own confirmation text is used; with several, a generic delete
            // message and title are used.
            var confirmationMsg =  this.AllTargets.Count > 1 ? TextResources.DeleteMultipleItem : target.ConfirmationMessage();
            var confirmationTitle = this.AllTargets.Count > 1 ? TextResources.ActionDelete : target.ConfirmationTitle();
            if (this.GetUserConfirmation(confirmationTitle, confirmationMsg))
            {
                // Only targets that implement IDeletable are passed, all through the primary
                // target's deletor.
                target.GetDeletor().Delete(this.AllTargets.OfType<IDeletable>().ToList(), this.InnerCommand);
            }

            // Success is returned even when the user answers No.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Shows a blocking Yes/No message on the primary target's frame with No as the default;
        /// returns true only for Yes, and Target must be an IViewModel.
        /// </summary>
        protected virtual bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            IViewModel viewModel = Target as IViewModel;
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame,
                confirmationMessage,
                confirmationTitle,
                viewModel.Frame.IconResourceKey,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No) == MessageBoxResult.Yes;
        }

        public override bool CanExecute()
        {
            // The first target that refuses deletion supplies the disabled reason; otherwise the
            // inner command's state and reason decide.
            foreach (var opco in this.AllTargets)
            {
                DeleteConfirmationData confirmationData = ((IDeletable)opco).CanDelete();
                if (!confirmationData.CanDelete)
                {
                    ReasonIfDisabled = confirmationData.CannotDeleteReason;
                    return false;
                }
            }
            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            // AllTargets is replaced before the models are read, so InnerCommand receives the
            // unwrapped view models' models; each target is expected to be an IViewModel.
            this.AllTargets = CommandTargets;
            this.Target = CommandTarget;
            this.AdditionalInfo = TextResources.ActionDelete;
            this.DisplayName = TextResources.ActionDelete;
            var modelTargets = this.AllTargets.Select(target => (target as IViewModel).Model).ToList(); 
            this.InnerCommand = new Core.Commands.MultitargetDelete() { AllTargets = modelTargets };
            this.IconResourceKey = "IxDelete";
        }

        public override void ValidateVisibility()
        {
            // A single target is hidden when it cannot be deleted; otherwise it is shown when both
            // its own data and the inner command say visible.
            if (AllTargets.Count == 1)
            {
                IDeletable target = this.Target as IDeletable;
                DeleteConfirmationData data = target.CanDelete();
                if (LazyItemList != null)
                {
                    if (!target.CanDelete().CanDelete)
                    {
                        IsVisible = false;
                        return;
                    }
                }
                this.IsVisible = data.IsVisible && InnerCommand.IsVisible;
                return;
            }
            // With several targets a failing CanExecute hides the command, and that call also sets
            // ReasonIfDisabled.
            if (LazyItemList != null && !CanExecute())
            {
                IsVisible = false;
                return;
            }
            this.IsVisible = InnerCommand.IsVisible;
        }

    }
}
