using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient object holding the execution operation context. This class is output from the deployment
    /// broker service.
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class ExecutionContext : DeploymentExecutionContextBase
    {
        /// <summary>
        /// Gets or sets the target <see cref="IExecutionService"/> from the underlying target. Consumers
        /// could use this service to deploy the Generated data of the engine.
        /// </summary>
        [DataMember]
        public IList<IExecutionService> ExecutionServices { get; set; }

        /// <summary>
        /// Gets or sets the most recent <see cref="IExecutionService"/> from the previous.
        /// Consumers could use this service to deploy the Generated data of the engine.
        /// </summary>
        [DataMember]
        public IExecutionService ExecutionService { get; set; }
        
        /// <summary>
        /// Gets or sets the most recent <see cref="IExecutionService"/> from the peered primary.
        /// Consumers could use this service to deploy the Generated data of the engine.
        /// </summary>
        [DataMember]
        public IExecutionService StandbyExecutionService { get; set; }
    }
}
