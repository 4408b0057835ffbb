using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient object holding the deployment operation context. This class is output from the deployment
    /// broker service.
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class DeploymentContext : DeploymentExecutionContextBase
    {
        /// <summary>
        /// Gets or sets the target <see cref="IDeploymentService"/> from the underlying target. Consumers
        /// could use this service to deploy the Generated data of the engine.
        /// </summary>
        [DataMember]
        public IList<IDeploymentService> DeploymentServices { get; set; }

        /// <summary>
        /// Gets or sets the most recent <see cref="IDeploymentService"/> from the previous.
        /// Consumers could use this service to deploy the Generated data of the engine.
        /// </summary>
        [DataMember]
        public IDeploymentService DeploymentService { get; set; }
    }
}
