/*
 * Returns the root folder for includes from Domain.GetIncludeRoot; it takes no input and derives
 * from Command rather than Query.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Templatization.Commands;

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
	public class GetIncludeRoot : Command<Folder>
	{
		public override Folder Handle()
		{
			return Domain.GetIncludeRoot();
		}
	}
}
