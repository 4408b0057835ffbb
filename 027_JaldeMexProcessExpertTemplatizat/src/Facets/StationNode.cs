/*
 * Declares the StationNode facet for data contract serialization. Each of its four overrides calls
 * the matching Facet member with the same arguments and adds no logic.
 */
namespace JaldeMex.ProcessExpert.Templatization.Facets
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;

	[DataContract( Name="StationNode", Namespace="JaldeMex.ProcessExpert.Templatization.Facets" )]
	public class StationNode : Facet, IIdentifiable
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
		/// Delete handling comes entirely from Facet; cleanup for this type would have to go around
		/// this call.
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
