using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Query for getting the backup engine data info of the bottom level child of deployable
    /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetAllBackupEngineDataInfo : QueryInfo
    {
        /// <summary>
        /// Gets or sets the execution context.
        /// </summary>
        /// <value>
        /// The execution context.
        /// </value>
        [DataMember]
        public ExecutionContext ExecutionContext{ get; set; }

        /// <summary>
        /// Execute the GetAllBackupEngineDataInfo query
        /// </summary>
        /// <returns>A result containing the backup data list.</returns>
        public override Result Execute()
        {
            // A context passed in by the caller wins; otherwise the first one registered for
            // Target as engine is used, and if there is none a new context is built around that
            // engine.
            var executionContext = this.ExecutionContext;
            if (executionContext == null)
            {
                var context =
                    DeploymentBroker.Instance.GetExecutionContexts((IEngine)this.Target).FirstOrDefault() ??
                    new ExecutionContext { Engine = (IEngine)this.Target };
                executionContext = context;
            }

            // The new context made in the fallback is given only an Engine, so Deployable must be
            // derived from it there or this call fails.
            var engineList = executionContext.Deployable.FindAllBackupDataInfo();
          
            return new ResultObjectList<BackupEngineDataInfo>
            {
                IsSuccess = true,
                Result = engineList.ToList()
            };
        }
    }
}
