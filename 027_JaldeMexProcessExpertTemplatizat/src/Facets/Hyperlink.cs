/*
 * Declares the Hyperlink facet type for data contract serialization. Its four overrides cover
 * event flushing, reload, delete and one-to-one updates, and each calls the Facet base with the
 * same arguments.
 */
namespace JaldeMex.ProcessExpert.Templatization.Facets
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;

	/// <summary>
	/// The contract Name and Namespace fix the serialized identity; changing either breaks data
	/// exchanged under the current names.
	/// </summary>
	[DataContract( Name="Hyperlink", Namespace="JaldeMex.ProcessExpert.Templatization.Facets" )]
	public class Hyperlink : Facet, IIdentifiable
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
