namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using JaldeMex.ProcessExpert.Core;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using JaldeMex.ProcessExpert.Templatization.Facets;
	using System.Runtime.Serialization;

	/// <summary>
	/// Query to get the last Interface Template
	/// </summary>
	[DataContract( Name = "GetLatestInterface", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
	public class GetLatestInterface : Query<Interface>
	{
		/// <summary>
		/// Identifier of the template
		/// </summary>
		private string _identifier;

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataMember( Name = "Identifier" )]
		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}
	}
}
