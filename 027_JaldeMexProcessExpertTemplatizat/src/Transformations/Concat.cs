/*
 * Declares the Concat transform as a serializable Transform that implements IIdentifiable. Its
 * four overrides call the Transform base with the same arguments and add nothing.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	[DataContract( Name="Concat", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class Concat : Transform, IIdentifiable
	{

		/// <summary>
		/// Any queued events are flushed entirely by the base implementation.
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
