namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System;
	using System.Collections.Generic;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Templatization.Facets;
	using System.Runtime.Serialization;

	/// <summary>
	/// Query to get the Attributes values
	/// </summary>
	[DataContract( Name = "GetAttributesValues", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
	public class GetAttributesValues : Query<IDictionary<Attribute, List<string>>>
	{
	}
}
