/*
 * Returns the execution services of every deployment context that the deployment broker yields for
 * Engine, as a successful list result. Engine must be set before execution. ToList builds the list
 * eagerly, so it reflects the contexts at call time in the broker's order, and duplicates are not
 * removed.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the execution services.
    /// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetExecutionServices : QueryInfo
    {
        /// <summary>
        /// Gets or sets the engine.
        /// </summary>
        [DataMember]
        public IEngine Engine { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            var executionServices = DeploymentBroker.Instance.GetExecutionContexts(Engine).Select(deploymentContext => deploymentContext.ExecutionService).ToList();
            return new ResultObjectList<IExecutionService> { IsSuccess = true, Result = executionServices };
        }
    }
}
