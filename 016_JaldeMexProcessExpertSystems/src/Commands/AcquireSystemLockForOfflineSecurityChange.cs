/*
 * Takes exclusive access to the target system for an offline security change by passing the
 * system, the client id and both validation flags to the domain, then reports success.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;


namespace JaldeMex.ProcessExpert.Systems.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class AcquireSystemLockForOfflineSecurityChange : StaticTargetCommand
    {

        [DataMember]
        public Guid ClientGuid { get; set; }


        public PeSystem System
        {
            // This is a direct cast, so a target that is not a PeSystem throws
            // InvalidCastException instead of yielding null.
            get { return (PeSystem)Target; }
        }

        [DataMember]
        public bool ValidateSystemFramesInAllSession { get; set; }

        [DataMember]
        public bool VerifySystemLock { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
			Domain.AcquireExclusiveSystemAccessForOfflineSecurityChange(System, ClientGuid, ValidateSystemFramesInAllSession, VerifySystemLock);

            // Success is reported only when the domain call returns; an exception from it
            // propagates and no result is built.
            return new Result()
            {
                IsSuccess = true
            };

        }

        public override void Initialize()
        {
        }
    }


}
