using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface to identify if there are any DeploymentBroker Extensions
    /// </summary>
    public interface IDeploymentBrokerExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether Deployment Management is supported for the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///     <c>true</c> if [is supported] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        bool IsSupported(IEngine target);

        /// <summary>
        /// Determines whether [is supported] [the specified service handler].
        /// </summary>
        /// <param name="target">The service handler.</param>
        /// <param name="serviceType">Name of the service.</param>
        /// <returns>
        ///   <c>true</c> if [is supported] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        bool IsSupported(IEngine target, string serviceType);
        
        /// <summary>
        /// Gets the deployment service.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>The deployment services for the target</returns>
        IList<IDeploymentService> GetDeployService(IEngine target);
    }
}
