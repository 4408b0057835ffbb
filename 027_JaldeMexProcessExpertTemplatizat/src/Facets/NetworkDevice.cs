/*
 * Declares the NetworkDevice facet as a serializable Facet that also implements IIdentifiable. All
 * four overrides delegate unchanged to Facet, so event flushing, reload, delete and one-to-one
 * relationship updates follow the base rules.
 */
namespace JaldeMex.ProcessExpert.Templatization.Facets
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.FoundationEssentials;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using JaldeMex.ProcessExpert.Resources;
	using JaldeMex.ProcessExpert.Templatization.Commands;
	using JaldeMex.ProcessExpert.Templatization.Feedbacks;

	[DataContract( Name="NetworkDevice", Namespace="JaldeMex.ProcessExpert.Templatization.Facets" )]
	public class NetworkDevice : Facet, IIdentifiable
	{
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// Hands the new value to the base untouched; no type check or null check happens at this
		/// level.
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
