/*
 * Checks whether the target entity holds a lock whose remarks mention communication or hardware
 * mapping. Such a lock is reported by throwing ConcurrentUsageException with lock details built
 * around the supplied Identifier. When no such lock exists, or the check does not apply, a success
 * result is returned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data.Locking;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Description for IsEntityInvolvedInMapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class IsEntityInvolvedInMapping : QueryInfo
    {
        /// <summary>
        /// Sets or gets the Identifier of current node whose mapping enrty exists in Hmi application.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Throws when the target entity is locked for communication or hardware mapping.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The check is skipped, and success returned, when Target is not an Entity or
            // Identifier is null or empty.
            if(Target is Entity && !string.IsNullOrEmpty(Identifier))
            {
                var targetEntity = (Entity)Target;
                var locksInfo = targetEntity.GetMultipleLockInfo();
                if(locksInfo != null)
                {
                    // Only the first matching lock is reported. The test is a case-sensitive
                    // substring search on Remarks, so longer remarks that contain either phrase
                    // also match.
                    var info = locksInfo.FirstOrDefault(i => !string.IsNullOrEmpty(i.Remarks) && (i.Remarks.Contains("Communication Mapping") || i.Remarks.Contains("Hardware Mapping")));
                    if(info != null)
                    {
                        var lockDetail = new LockDetails();
                        lockDetail.EntityIdentifier = Identifier;
                        lockDetail.DatabaseNamespace = targetEntity.Database;
						// An entity with a null or blank database is reported under the system
						// name "Global"; otherwise the service hub resolves the name from the
						// database namespace.
						lockDetail.SystemName = string.IsNullOrWhiteSpace(targetEntity.Database)? "Global" : SvcExecutionContext.Current.ServiceHub.SystemNameResolver(targetEntity.Database);
                        lockDetail.User = info.Owner.GetUserForLock();
                        lockDetail.ClientHost = info.Owner.GetClientHostForLock();
                        // The message embeds the caller's Identifier and the full remarks text of
                        // the matching lock.
                        lockDetail.Message = string.Format(CultureInfo.InvariantCulture,"The object {0} is currently locked for {1}.\nPlease try again later.",Identifier, info.Remarks);
                        throw new ConcurrentUsageException(lockDetail);  
                    } 
                }                
            }
            return new Result { ExecutionStatus = ExecutionStatus.Success, IsSuccess = true };
        }
    }
}
