/*
 * Serializable command that takes a view lock on its target and passes the Purpose string along.
 * CanExecute always allows it, and Initialize does nothing.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class AcquireConfigurationFrameLock : StaticTargetCommand
    {
        [DataMember]
        public string Purpose { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Target must implement IConfigurable. Otherwise the as-cast yields null and the lock call
        /// throws.
        /// </summary>
        public override Result Execute()
        {
            (Target as IConfigurable).AcquireViewLock(this.Purpose);
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }
}
