using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// Deploy the previously deployed data back into the engine
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class RestoreEngineData : UserCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether [data is available for restore]
        /// </summary>        
        [DataMember]
        public bool HasBackupData { get; set; }
        /// <summary>
        /// Gets or sets the execution context.
        /// </summary>
        /// <value>
        /// The execution context.
        /// </value>
        [DataMember]
        public ExecutionContext ExecutionContext { get; set; }
        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }
        /// <summary>
        /// Holds the backup data information for the restore
        /// </summary>
        [DataMember]
        public BackupEngineDataInfo BackupDataInfo { get; set; }

        /// <summary>
        /// To decided whether to enable the command handler for execution
        /// </summary>
        /// <returns>Always true</returns>
        public override bool CanExecute()
        {
            // No condition is checked here, so the command is always offered for the target
            // engine.
            return true;
        }

        /// <summary>
        /// Command Handler to handle Restore
        /// </summary>
        /// <returns>Task to be executed</returns>
        public override Result Execute()
        {
            // Target is expected to be an engine; the casts below and the uses of
            // engine.Identifier fail if it is not.
            IEngine engine = Target as IEngine;
            string entityToBeLocked = ((BaseEntity)engine).EntityType;
            try
            {
                // The notification goes out before the view lock is taken, so others learn of the
                // restore even when the lock attempt then fails.
                NotificationHelper.SendNotification(Constants.Restore, engine.Identifier, string.Empty, entityToBeLocked, false);
                ((Entity)engine).LockForViewingWithinTransactionScope(engine.Identifier, Constants.Restore);
                // The restore runs against the deployable of the chosen context, using the backup
                // description and address given in this command.
                ExecutionContext.ExecutionService.RestoreData(ExecutionContext.Deployable, this.IPAddress, this.BackupDataInfo);
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }
            catch (ConcurrentUsageException)
            {
                // Only a lock conflict is audited as failed and rethrown; any other exception
                // leaves this method without an audit entry.
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw;
            }

            // Success is reported whenever RestoreData returns without throwing.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Initialize Command target data.
        /// </summary>
        public override void Initialize()
        {
            ////  For now getting the deployment traceability object
            //// Assuming single station hence Fetching First from the collection
            ExecutionContext = DeploymentBroker.Instance.GetExecutionContexts(Target as IEngine).FirstOrDefault();
            //// if not available then the target itself is deployed
            if (ExecutionContext == null)
            {
                // With no recorded context, a bare context for the target engine is used, so the
                // engine is treated as deployed by itself.
                ExecutionContext = new ExecutionContext
                {
                    Engine = Target as IEngine
                };
            }

            // First checks the deployable's own backup list; an empty list leaves restore
            // unavailable unless a later check finds data.
            this.HasBackupData = ExecutionContext.Deployable.FindAllBackupDataInfo().Any();
            //// incase the backup data is not available for old binaries in the last deployed
            //// deploy changes will have all data in the new binaries deployed not the last deployed
            //// to check in for those cases as well  during deploy restore will not be enabled
            if (ExecutionContext.ExecutionServices.Count > 1)
            {
                foreach (IExecutionService item in ExecutionContext.ExecutionServices)
                {
                    // With several execution services, a backup kept on the first LastDeployed
                    // entry of any service also counts; services with null or empty deployment
                    // info are skipped.
                    if (item != null && item.DeploymentInfo != null && item.DeploymentInfo.Any() && item.DeploymentInfo[0].LastDeployed != null && item.DeploymentInfo[0].LastDeployed.FindAllBackupDataInfo().Any())
                    {
                        this.HasBackupData = true;
                        // The first match settles the flag, so the remaining services are not
                        // examined.
                        return;
                    }
                }
            }
        }
    }
}
