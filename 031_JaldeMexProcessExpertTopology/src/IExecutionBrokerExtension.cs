using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// To provide the Extension with Deployment Management Services
    /// </summary>
    public interface IExecutionBrokerExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether Deployment Management is supported for the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>True</c> if this execution broker extenion is supported for the given target
        /// </returns>
        bool IsSupported(IEngine target);

        /// <summary>
        /// Gets the execution services for the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>The execution services for the target</returns>
        IList<IExecutionService> GetExecutionService(IEngine target);
    }
}
