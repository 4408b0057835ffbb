/*
 * Declares the IfCount transform for data contract serialization. Its four overrides cover event
 * flushing, reload, delete and one-to-one updates, and each simply forwards to Transform.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	[DataContract( Name="IfCount", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class IfCount : Transform, IIdentifiable
	{

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		/// <summary>
		/// Delete behavior is whatever Transform defines.
		/// </summary>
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
