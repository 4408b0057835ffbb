/*
 * Query that returns, as a list, the BaseRule entries that InstanceInvalidDataFetch reports for
 * the target instance.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Instantiation.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
  public class InstanceInvalidDetails : QueryInfo
  {
    public override Result Execute()
    {
      var details = new InstanceInvalidDataFetch();
      // The direct cast throws InvalidCastException for a target that is not an Instance.
      IList<BaseRule> result = details.GetInstanceInvalidData((Instance)Target);
      // The rules are copied into a new List, so the result does not share the fetcher's list.
      return new ResultObjectList<BaseRule> { IsSuccess = true, Result = new List<BaseRule>(result) };
    }
  }
}
