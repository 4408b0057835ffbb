namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Xml.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Systems.Commands;

    /// <summary>
    /// The restore once the archive's templates are validated: without conflicts the restore is
    /// sent at once; otherwise the conflicts are listed, and OK restores when they are only of
    /// include versions.
    /// </summary>
    public partial class RestoreBackupDialogViewModel
    {
        private void OnValidateRestoreTemplates(ServiceInvocation invocation, string systemIdentifier)
        {
            if (invocation.Result.IsSuccess == false)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, TextResources.LabelError, "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                this.IsLock = false;
                return;
            }

            // In the command's order: templates, includes, instances.
            var validated = ((ResultObject<List<XElement>>)invocation.Result).Result;
            if (this.CheckTemplatesAndIncludes(validated[0], validated[1], validated[2]))
            {
                this.CloseDialog(MessageBoxResult.OK);
                this.InvokeRestoreCommand();
            }
            else
            {
                this.HasOnlyIncludeConflicts = this.CheckAndValidateIncludeVersions(validated[1]);
            }
        }

        /// <summary>
        /// Sends the restore; the server then asks for the archive's transfer (through the group's
        /// view model).
        /// </summary>
        private void InvokeRestoreCommand()
        {
            this.IsInServerProcess = true;
            var invocation = this.viewModel.Frame.DomainObjectService.ExecuteCommand(new Restore { Target = this.viewModel.Model, Identifier = this.restoredIdentifier });
            this.InvocationId = invocation.InvocationId;
            invocation.ProceedWith(result => this.OnRestoreExecuted(invocation, this.ServerFile));
            invocation.HandleFaults(result => this.OnRestoreExecuted(invocation, this.ServerFile));
        }
    }
}
