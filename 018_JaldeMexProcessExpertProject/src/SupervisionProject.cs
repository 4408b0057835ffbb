/*
 * Abstract Project specialization that adds no state. Every override forwards directly to Project,
 * so flushing, reloading, deleting and relationship updates work exactly as in Project, including
 * the cascades into Services and the Parent and InstanceHolder links. As an abstract class, it is
 * used only through derived types.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationUtils.Log;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Extension.Validation;
using JaldeMex.ProcessExpert.Extension.Generation;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "SupervisionProject", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class SupervisionProject : Project, IIdentifiable, IProgressable 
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
