using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts
{
    /// <summary>The data store can't be reached for now; Reason names why.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class DataAccessSuspendedFault : ServerInternalFault
    {
        [DataMember]
        public string Reason { get; set; }
    }

    /// <summary>An object the job names does not exist (any more).</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class EntityNotFoundFault : ServerInternalFault
    {
    }

    /// <summary>An object the request carries could not be loaded.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class RequestMessageEntityLoadFault : ServerInternalFault
    {
    }

    /// <summary>A failure whose message is meant for the user as information.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class ResourceFault : ServerInternalFault
    {
    }

    /// <summary>The job was abandoned, e.g. by the user; nothing is shown.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class AbortFault : ServerInternalFault
    {
    }

    /// <summary>A feedback the job waited for was not given in time.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class OperationTimedOutFault : ServerInternalFault
    {
        [DataMember]
        public Guid FeedbackRequestId { get; set; }

        [DataMember]
        public string System { get; set; }
    }

    public partial class ConcurrentUsageFault
    {
        /// <summary>The lock met (the same as LockDetails).</summary>
        public LockDetails EntityLockDetails
        {
            get { return this.LockDetails; }
        }
    }
}
