using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface to facilitate the Deployment Service
    /// </summary>
    [DataInterface]
    public interface IDeploymentService : IDeploymentExecutionService
    {
        /// <summary>
        /// Deploys the specified deployable and connection address.
        /// </summary>
        /// <param name="deployable">The deployable.</param>
        /// <param name="deploymentInformationHolder">The deployment information Holder.</param>
        void Deploy(IDeployable deployable, DeploymentInformationHolder deploymentInformationHolder);

        /// <summary>
        /// Re Deploys the specified connection address.
        /// </summary>
        /// <param name="connectionAddress">The connection address.</param>
        /// <param name="startEngineAfterDeployment">if set to <c>true</c> [start engine after deployment].</param>
        void ReDeploy(string connectionAddress, bool startEngineAfterDeployment);

        /// <summary>
        /// Deploys the changes.
        /// </summary>
        /// <param name="deployable">The deployable.</param>
        /// <param name="selectedChanges">The selected changes.</param>
        /// <param name="engineInformation">The engine information.</param>
        /// <returns> A proper result depending upon the success or failure of the operation.</returns>
        Result DeployChanges(IDeployable deployable, IDeployableChanges selectedChanges, EngineInformation engineInformation);
    }
}
