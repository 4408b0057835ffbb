/*
 * Defines an Equipment subtype serialized with IsReference=true, so repeated occurrences in one
 * object graph are written once and restored as one shared instance. Every override simply calls
 * the Equipment implementation, so the type adds only its own contract name.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(IsReference=true, Namespace = "JaldeMex.ProcessExpert.Topology", Name = "ComputerHardware")]
    public class ComputerHardware : Equipment
    {
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
