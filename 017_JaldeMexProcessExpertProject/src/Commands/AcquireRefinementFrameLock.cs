/*
 * Command that asks its target, viewed as IRefinable, to acquire a view lock for the given Purpose
 * and then reports success.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class AcquireRefinementFrameLock : StaticTargetCommand
    {
        /// <summary>
        /// Serialized text handed unchanged to AcquireViewLock.
        /// </summary>
        [DataMember]
        public string Purpose { get; set; }

        /// <summary>
        /// A target that does not implement IRefinable makes the cast throw; once AcquireViewLock
        /// returns, success is reported without checking anything else.
        /// </summary>
        public override Result Execute()
        {
            ((IRefinable)Target).AcquireViewLock(Purpose);
            return new Result {IsSuccess = true};
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            // Do nothing
        }
    }
}
