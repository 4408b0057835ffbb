/*
 * Checks whether any equipment of the target configurable is locked and signals a lock by throwing
 * rather than through the result. A success result is prepared first and is returned untouched
 * when no lock is found.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Throws when any equipment of the target configurable is locked.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class IsAnyEquipmentLocked : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            var result = new Result();
            result.ExecutionStatus = ExecutionStatus.Success;
            result.IsSuccess = true;

            var deployable = (IConfigurable)Target;
            var lockAcquiredByConnectedElementInEquipment = deployable.IsAnyEquipmentLocked();
            // A non-null value describes the lock and is passed into ConcurrentUsageException.
            // Target must implement IConfigurable, or the cast throws.
            if (lockAcquiredByConnectedElementInEquipment != null)
            {
                throw new ConcurrentUsageException(lockAcquiredByConnectedElementInEquipment);
            }
            return result;
        }
    }
}
