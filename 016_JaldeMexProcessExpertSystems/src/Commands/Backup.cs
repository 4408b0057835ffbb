namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Systems.Feedback;

    /// <summary>
    /// Command to Export A System.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class Backup : StaticTargetCommand
    {
        /// <summary>
        /// Gets the Source system to be exported.
        /// </summary>
        public PeSystem System
        {
            get
            {
                return (PeSystem)this.Target;
            }
        }

        /// <summary>
        /// Gets or sets the description of the backup operation.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Method that gets called when the declaring class is instantiated.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Method to check if Peconfig can execute the command.
        /// </summary>
        /// <returns>Flag indicating whether the Peconfig can execute the command or not.</returns>
        public override bool CanExecute()
        {
            // Backup is allowed only when no users are currently active on the system.
            return !Domain.GetSystemUsers(this.System).Any();
        }

        /// <summary>
        /// Invoke business domain logic to execute backup command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            try
            {                
                NotificationHelper.SendNotification("Back up", this.System.Path.Substring(1), "Back up System", "System", true);
                var path = Domain.Backup(this.System, this.Description);

                // An empty path from the domain means no backup file was produced, so no transfer
                // to the client is attempted.
                if (!string.IsNullOrEmpty(path))
                {
                    var backupFeedBack = new RestoreBackupFeedback() { PathInfo = path };

                    NotificationHelper.SendNotification("Back up", this.System.Path.Substring(1), "Starting Transfer of File", "System", true);
                    var feedback = (RestoreBackupFeedBackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(backupFeedBack);

                    if (!feedback.IsSuccess)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed(feedback.IsAbort ? "Aborted" : "Not successful");
                        // The failed transfer is audited but still returns IsSuccess true, with
                        // the reason carried in ReasonForFailure.
                        return new ResultObject<string> { IsSuccess = true, ReasonForFailure = "File Transfer Aborted" };
                    }
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    return new ResultObject<string> { IsSuccess = true, ReasonForFailure = "Backup Aborted" };
                }

                NotificationHelper.SendNotification("Back up", this.System.Path.Substring(1), "Transfer of File completed successfully", "System", true);

                return new ResultObject<string> { IsSuccess = true, Result = path };
            }
            catch (ConcurrentUsageException ex)
            {
                // Only concurrent-usage errors are caught here; any other exception propagates to
                // the caller.
                NotificationHelper.SendNotification("Back up", this.System.Path.Substring(1), ex.Message);

                return new ResultObject<string> { IsSuccess = false, ReasonForFailure = ex.Message };
            }
            finally
            {
                // As the scheduler does after its own backups: schedules of this system may be saved again.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this.System, new AfterSystemBackup(this.System.Namespace));
            }
        }
    }
}
