/*
 * Pastes copied items under an instance's parent node from the context menu or Ctrl+V. Initialize
 * builds an inner SingleTargetPaste whose target is the parent's model and whose arguments hold
 * the items read from the clipboard's internal format at that moment. Execute runs the inner
 * command through the parent frame's domain object service, keeps the parent busy while it runs,
 * and reports a failed or partial paste in a blocking message. CanExecute reads the clipboard
 * again and also requires the inner command to be enabled, so Initialize must run before
 * CanExecute or Execute.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Paste command executed from instance
    /// </summary>
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.ContextItemClicked, CommandInvokingEnvironments.Client, "ApplicationExplorer", SharedBehaviorGroup = "Paste")]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.V)]
    public class PasteOnInstanceCommand : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Gets or sets inner command
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Executes paste command
        /// </summary>
        /// <returns>
        /// dummy result
        /// </returns>
        public override Result Execute()
        {
            // The parent item, not the clicked instance, is marked busy and supplies the service,
            // because the paste goes into the parent.
            var folderVm = ((InstanceViewModel) Target).ParentItemViewModel;
            folderVm.IsBusy = true;
            var invocation = folderVm.Frame.DomainObjectService.ExecuteCommand(this.InnerCommand);
            // The continuation runs when the paste result arrives, after Execute has already
            // returned.
            invocation.ProceedWith(pasteResult =>
            {
                folderVm.IsBusy = false;
                // Only a FailedPasteItemsInfo result can carry a message; for any other result
                // type this cast gives null and nothing is shown.
                var result = pasteResult as ResultObject<FailedPasteItemsInfo>;
                if (result != null && !string.IsNullOrEmpty(result.Result.Message))
                {
                    var rootvM = folderVm as RootViewModel;
                    // A root node is titled with its System value and the "Application" icon; any
                    // other parent uses its Identifier and its own icon key.
                    string systemName = rootvM != null ? rootvM.System : folderVm.Identifier;
                    string messageIcon = rootvM != null ? "Application" : folderVm.IconResourceKey;
                    // For example, a system name of S1 gives a header made of "S1: " followed by
                    // the paste action text.
                    var headerText = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", systemName, TextResources.ActionPaste);

                    // CompletedWithWarnings decides the icon: a warning for a partial paste,
                    // otherwise an error.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(folderVm.Frame, result.Result.Message, headerText, messageIcon, MessageBoxButton.OK, result.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error);
                }
            });
            // Busy is cleared again when the invocation completes, separately from the result
            // continuation.
            invocation.OnInvocationCompleted(() => folderVm.IsBusy = false);
            // Success here only means the paste was started; problems are reported later through
            // the message above.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Method to determine whether the command can execute
        /// </summary>
        /// <returns>true is command can execute otherwise false</returns>
        public override bool CanExecute()
        {
            var pasteData = CopyPasteHelper.RetrieveDataInternalFormat();
            // A null or empty clipboard payload disables paste before the inner command is asked.
            if ((pasteData == null) || (pasteData.Count == 0))
            {
                return false;
            }

            // InnerCommand is created in Initialize, so this line depends on Initialize having run
            // first.
            return this.InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Initializes paste command
        /// </summary>
        public override void Initialize()
        {
            // The paste target is the parent's model cast to Entity, so the parent's model must be
            // an Entity.
            var system = (Entity)((InstanceViewModel)Target).ParentItemViewModel.Model;
            var pasteOnContainerArgs = CreatePasteArgs();
            this.InnerCommand = new JaldeMex.ProcessExpert.Core.Commands.SingleTargetPaste { Target = system, Arguments = pasteOnContainerArgs };
        }

        /// <summary>
        /// Returns args for paste command
        /// </summary>
        /// <returns>arguments for paste</returns>
        private static JaldeMex.ProcessExpert.Core.Commands.SingleTargetPasteArgs CreatePasteArgs()
        {
            var arguments = new JaldeMex.ProcessExpert.Core.Commands.SingleTargetPasteArgs();
            // Null clipboard data leaves PasteDataItems unset; otherwise ToList copies the
            // retrieved items into a list.
            var pasteData = CopyPasteHelper.RetrieveDataInternalFormat();
            if (pasteData != null)
            {
                arguments.PasteDataItems = pasteData.ToList();
            }
            return arguments;
        }
    }
}
