/*
 * Reports whether templatization content of the query's Target was modified; the as-cast means a
 * Target that is not an Entity reaches Domain.IsTemplatizerProjectContentModified as null.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
	using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Templatization;

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
	public class IsTemplatizationContentModified : QueryInfo
	{
		public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
		{
			return Domain.IsTemplatizerProjectContentModified(this.Target as Entity);
		}
	}
}
