using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.ToolSlotManager;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to stop the Supervision Participant
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class StopParticipant : StaticTargetCommand
    {
        /// <summary>
        /// Perform the task of stopping the Supervision Participant
        /// </summary>
        /// <returns>
        /// Instance of the Result
        /// </returns>
        public override Result Execute()
        {
            Result result = new Result();
            result.IsSuccess = true;
            string notify = string.Format(CultureInfo.CurrentCulture, "Release Supervision Participant");
            NotificationHelper.SendNotification("Started", null, notify);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            // The slot is kept outside the try block so that it is released in finally whatever
            // happens.
            ToolSlot slot = null;
            try
            {
                slot = VjcToolConnector.TryGetNewSlot(true, false, true);
                // Marked stopped by the user before sending the stop command, so the stop is known
                // to be intentional.
                slot.SetStoppedByUser(true);
                slot.Execute(new JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.StopParticipant());
            }
            catch (ResourceException)
            {
                // Only ResourceException and ResourceExecuteException are mapped to user messages;
                // any other exception escapes and Completed is never reported.
                throw new ResourceException("The Supervision Participant cannot be released because the instance is currently open or in use.");
            }
            catch (ResourceExecuteException)
            {
                throw new ResourceExecuteException("The Supervision Participant is already released or it is being used in other session.");
            }
            finally
            {
                if (slot != null)
                {
                    slot.Release();
                }
            }

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            return result;
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
