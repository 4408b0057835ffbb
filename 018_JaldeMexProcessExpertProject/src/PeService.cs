/*
 * Abstract ProjectItem that adds no state and forwards every override to ProjectItem. Project
 * holds these objects in its Services collection, which it flushes together with itself, merges on
 * Reload and clears on delete.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "PeService", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class PeService : ProjectItem, IIdentifiable 
	{

		#region Override methods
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
		#endregion

	}
}
