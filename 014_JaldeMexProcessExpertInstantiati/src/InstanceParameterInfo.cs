/*
 * Defines an entity with no fields of its own whose overrides only forward to Entity. Unlike the
 * other contracts in these files, it sets IsReference, so the data contract serializer keeps
 * object identity and writes a shared object once, referring back to it elsewhere.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(IsReference = true, Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class InstanceParameterInfo : Entity
	{
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Currently no properties to be reloaded
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	} // class InstanceParameterInfo
} // namespace JaldeMex.ProcessExpert.Instantiation
