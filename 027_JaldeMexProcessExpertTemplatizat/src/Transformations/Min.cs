/*
 * Declares the Min transform for data contract serialization. Each of its four overrides forwards
 * to the Transform base and adds no behavior.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	[DataContract( Name="Min", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class Min : Transform, IIdentifiable
	{

		/// <summary>
		/// Event flushing is left entirely to Transform.
		/// </summary>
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
