/*
 * Declares the Network facet as a serializable Facet that also implements IIdentifiable. All four
 * overrides pass straight to the Facet base, so flushing queued events, reloading, deleting and
 * updating a one-to-one link behave as in any Facet.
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

	[DataContract( Name="Network", Namespace="JaldeMex.ProcessExpert.Templatization.Facets" )]
	public class Network : Facet, IIdentifiable
	{
		/// <summary>
		/// Adds nothing before or after the base call; extra work must keep the base call to
		/// preserve Facet behavior.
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
