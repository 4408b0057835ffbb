/*
 * Declares a serializable Transform named List, which differs from
 * System.Collections.Generic.List<T> even though that namespace is imported. Its four overrides
 * forward to the Transform base.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using System.Collections.Generic;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	/// <summary>
	/// The contract Name is List.
	/// </summary>
	[DataContract( Name="List", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class List : Transform, IIdentifiable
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
