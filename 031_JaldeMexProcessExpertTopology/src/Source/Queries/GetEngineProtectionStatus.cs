/*
 * Reports protection status in one of two shapes, chosen by IsSafetyContainerStatus. When the flag
 * is set, it returns a single boolean, taken from the engine if it is an ISafeEngine and otherwise
 * from Deployable. When the flag is clear, Target is treated as a list of service handlers. Each
 * handler is locked for modification and asked whether the engine is protected, and the result
 * maps each handler to its answer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Source.Queries
{
    /// <summary>
    /// Query handler for GetEngineSafetyStatus
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Source.Queries")]
    public class GetEngineProtectionStatus : UserCommand
    {
        [DataMember]
        public IEngine Engine { get; set; }

        [DataMember]
        public bool IsSafetyContainerStatus { get; set; }

        [DataMember]
        public IDeployable Deployable { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            if (IsSafetyContainerStatus)
            {
                if (Engine is ISafeEngine)
                {
                    var safeEngine = (ISafeEngine)Engine;
                    return new FoundationEssentials.DataContracts.ResultValue<bool> { Result = safeEngine.IsSafetyProtected, IsSuccess = true };
                }
                // Deployable must implement ISafetyDeployable on this path, or the cast throws.
                var safetyDeployable = (ISafetyDeployable)Deployable;
                bool isSafetyProtected = safetyDeployable.IsDeployableSafetyProtected();
                return new FoundationEssentials.DataContracts.ResultValue<bool> { Result = isSafetyProtected, IsSuccess = true };
            }

            var serviceHandlers = Target as List<ServiceHandler>;
            var handlersStatus = new Dictionary<ServiceHandler, bool>();
            foreach (var handler in serviceHandlers)
            {
                bool isProtected = false;
                // Each handler is locked immediately before its protection state is read, one
                // handler at a time inside the loop.
                handler.LockForModification(handler.Identifier, "editing the properties", true);
                try
                {
                    isProtected = ((ISecuredServiceHandler)handler).IsEngineProtected();
                }
                catch (DeploymentExecutionException de)
                {
                    // For a station node, a handler whose query throws
                    // DeploymentExecutionException is left out of the map and the loop moves on.
                    // For any other engine the exception propagates and no result is returned.
                    if (Engine is StationNode && serviceHandlers.Count > 0)
                        continue;
                    throw de;
                }
                handlersStatus.Add(handler, isProtected);
            }

            return new FoundationEssentials.DataContracts.ResultObject<Dictionary<ServiceHandler, bool>> { Result = handlersStatus, IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            return true;
        }
    }
}
