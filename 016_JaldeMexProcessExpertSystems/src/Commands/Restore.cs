namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Systems.Feedback;

    /// <summary>
    /// Command to Restore a system  into the Parent(Group) light Branch.
    /// </summary> 
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class Restore : StaticTargetCommand
    {
        /// <summary>
        /// Gets the Parent to which the system will be restored.
        /// </summary>
        public Group Parent
        {
            get
            {
                return (Group)this.Target;
            }
        }

        /// <summary>
        /// Gets or sets the sbf path for restore.
        /// </summary>
        [DataMember]
        public string Sbf { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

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
            return true;
        }

        /// <summary>
        /// Invoke business domain logic to execute restore command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        public override Result Execute()
        {
            try
            {
                // The lock is taken on the whole application, and the finally block releases it
                // even when the restore fails or returns early.
                Root.Instance.LockForModification(Root.Instance.Identifier);
                var restoreFeedback = new RestoreBackupFeedback();
                NotificationHelper.SendNotification("Restore", this.Parent.Path.Substring(1), "Restore System", "System", true);
                NotificationHelper.SendNotification("Restore", this.Parent.Path.Substring(1), "Starting Transfer of File", "System", true);
                // Blocks until the client replies to the file-transfer request; the reply's
                // PathInfo gives the location of the transferred file.
                var feedback = (RestoreBackupFeedBackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(restoreFeedback);

                if (!feedback.IsSuccess)
                {
                    if (feedback.IsAbort)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                        // An abort is thrown so that its catch block below turns it into a failed
                        // result with this message.
                        throw new AbortException(string.Format(CultureInfo.InvariantCulture, " Restore of the {0}system is aborted. ", this.Identifier));
                    }
                    else
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        // A transfer that failed without an abort reports IsSuccess false,
                        // with the reason carried in ReasonForFailure.
                        return new ResultObject<string> { IsSuccess = false, ReasonForFailure = "File Transfer Aborted" };
                    }
                }

                NotificationHelper.SendNotification("Restore", this.Parent.Path.Substring(1), "Transfer of File completed successfully", "System", true);
                Domain.Restore(this.Parent, feedback.PathInfo, this.Identifier); // SYSTEM is imported from SbfPath
                return new Result { IsSuccess = true };
            }
            catch (ConcurrentUsageException ex)
            {
                return new Result { IsSuccess = false, ReasonForFailure = ex.Message };
            }
            catch (AbortException ex)
            {
                return new Result { IsSuccess = false, ReasonForFailure = ex.Message };
            }
            catch (Exception ex)
            {
                return new Result { IsSuccess = false, ReasonForFailure = ex.Message };
            }
            finally
            {
                // Releases the application-scope lock that was taken at the start of the try
                // block.
                Root.Instance.ReleaseModificationLock(LockScope.Application);
            }
        }
    }
}
