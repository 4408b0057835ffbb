/*
 * Re-checks the target system's locks, calling VerifyLocks only when the system or its namespace
 * reports an exclusive lock, and always returns a plain success.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class GetSystemLockDetails : QueryInfo
    {
        public override Result Execute()
        {
            var system = Target as PeSystem;

            if (system.Namespace.IsLockedExclusive() || system.IsLockedExclusive())
            {
                system.VerifyLocks();
            }

            return new Result
            {
                IsSuccess = true
            };
        }
    }
}
