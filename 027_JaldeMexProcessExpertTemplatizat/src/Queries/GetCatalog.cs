namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System.Collections.Generic;
	using System.Xml.Linq;
	using JaldeMex.ProcessExpert.Core;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using JaldeMex.ProcessExpert.Templatization.Facets;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents a request for the Catalog content
	/// </summary>
	[DataContract( Name = "GetCatalog", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
	public class GetCatalog : Query<XElement>
	{
		/// <summary>
		/// The object identifier.
		/// </summary>
		private List<object> _targets;

		/// <summary>
		/// Gets or sets the object identifier.
		/// </summary>
		/// <value>The object identifier.</value>
		[DataMember( Name = "Targets" )]
		public List<object> Targets
		{
			get { return _targets; }
			set { _targets = value; }
		}
	}
}
