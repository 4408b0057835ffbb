/*
 * Returns the Root singleton instance wrapped in a successful result object.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
	public class GetSystemsRoot : QueryInfo
	{
	    public override Result Execute()
		{
		    return new ResultObject<Root>
		    {
		        IsSuccess = true,
		        Result = Root.Instance
		    };
		}
	}
}
