using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Base class to deployment and execution context.
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public abstract class DeploymentExecutionContextBase
    {
        /// <summary>
        /// Gets or sets target manager to be deployed or executed.
        /// </summary>
        [DataMember]
        public IDeployable Deployable { get; set; }

        /// <summary>
        /// Gets or sets the engine to be used during the deployment and execution process.
        /// </summary>
        [DataMember]
        public IEngine Engine { get; set; }
    }
}
