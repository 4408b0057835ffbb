using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Redundant Execution Service Interface.
    /// </summary>
    [DataInterface]
    public interface IRedundantExecutionService
    {
        /// <summary>
        /// Gets or sets the Information about redundant execution
        /// </summary>
        [DataMember]
        DeploymentInfo RedundantDeploymentInfo
        {
            // Marked as a data member, so this deployment info is serialized with the service and
            // must stay a serializable type.
            get;
            // Replacing it swaps the whole redundant deployment description rather than editing
            // parts.
            set;
        }
    }
}
