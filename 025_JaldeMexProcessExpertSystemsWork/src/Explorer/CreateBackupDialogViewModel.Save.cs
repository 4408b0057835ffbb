namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using JaldeMex.ProcessExpert.Systems.Commands;

    /// <summary>
    /// The dialog's Save: the server backs the system up, then asks for the file's transfer
    /// (<see cref="StartFileTransfer"/>, through the system's view model).
    /// </summary>
    public partial class CreateBackupDialogViewModel
    {
        private void Save(object parameter)
        {
            if (!this.VerifyPathLocation(this.PathLocation))
            {
                return;
            }

            this.IsLock = true;
            this.IsInServerProcess = true;
            var invocation = this.ParentFrame.DomainObjectService.ExecuteCommand(new Backup { Target = this.viewModel.Model, Description = this.ChangeDescription });
            this.InvocationId = invocation.InvocationId;
            invocation.ProceedWith(result => this.ProcessResult(invocation));
            invocation.HandleFaults(result => this.ProcessResult(invocation));
        }
    }
}
