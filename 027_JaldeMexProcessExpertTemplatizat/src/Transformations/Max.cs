/*
 * Declares the Max transform as a serializable Transform that implements IIdentifiable. All four
 * overrides call the Transform base with their arguments unchanged.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;

	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using System.Runtime.Serialization;

	[DataContract( Name="Max", Namespace="JaldeMex.ProcessExpert.Templatization.Transformations" )]
	public class Max : Transform, IIdentifiable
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

		/// <summary>
		/// The relationship name and id reach the base as given.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
