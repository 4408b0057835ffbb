/*
 * Answers whether the include project given by the serialized Content is in use, returning
 * Domain.IsIncludeProjectUsed's answer as an object.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Templatization.Queries;

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
	public class IsIncludeProjectUsed : Query<object>
	{
		[DataMember]
		public Content Content { get; set; }

		public override object Handle()
		{
			return Domain.IsIncludeProjectUsed(this.Content);
		}
	}
}
