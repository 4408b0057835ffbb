/*
 * Backs up data for the target engine through an execution service. Initialize reuses the first
 * execution context the deployment broker knows for the engine or makes a bare one bound to it;
 * Execute notifies, takes a view lock within the transaction scope, runs the backup with the
 * stored IP address and backup info, and reports progress to the audit provider.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class BackupEngineData : UserCommand
    {
        /// <summary>
        /// Set by Initialize when not supplied; Execute reads its ExecutionService and Deployable.
        /// </summary>
        [DataMember]
        public Transient.ExecutionContext ExecutionContext { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public BackupEngineDataInfo BackupDataInfo { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            IEngine target = (IEngine)Target;
            string category = ((BaseEntity)target).EntityType;
            try
            {
                NotificationHelper.SendNotification("Back Up Data", target.Identifier, string.Empty, category, false);
                ((Entity)target).LockForViewingWithinTransactionScope(target.Identifier, "Back Up Data");

                this.ExecutionContext.ExecutionService.BackupData(this.ExecutionContext.Deployable, this.IPAddress, this.BackupDataInfo);

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }
            catch (ConcurrentUsageException)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw;
            }
            return new Result() { IsSuccess = true };
        }

        public override void Initialize()
        {
            Transient.ExecutionContext executionContext = DeploymentBroker.Instance.GetExecutionContexts((IEngine)this.Target).FirstOrDefault();
            if (executionContext == null)
            {
                executionContext = new Transient.ExecutionContext();
                executionContext.Engine = (IEngine)this.Target;
            }

            this.ExecutionContext = executionContext;
        }
    }
}
