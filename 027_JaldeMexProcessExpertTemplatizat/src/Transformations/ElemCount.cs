/*
 * Declares the ElemCount transform as a serializable Transform that implements IIdentifiable. Each
 * of its four overrides delegates to the Transform base with unchanged arguments.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	[DataContract( Name="ElemCount", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class ElemCount : Transform, IIdentifiable
	{

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// The new value reaches the base untouched, without type or null checks.
		/// </summary>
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
