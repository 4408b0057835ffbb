/*
 * Query that turns each parameter of the target instance's solver instance into a transient field
 * and returns them as a list.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Instantiation.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
  public class GetInstanceDetails : QueryInfo
  {
    public override Result Execute()
    {
      var instance = Target as Instance;

      // A target that is null or not an Instance yields a failed result with a reason instead of
      // an exception.
      if (instance == null)
      {
        return new ResultObjectList<TransientInstanceField>
        {
          IsSuccess = false,
          ReasonForFailure = "Target instance is expected!"
        };
      }

      // ToList builds all fields now, one per parameter in AllParameters order, so the result does
      // not re-run the projection when it is read later.
      var transientInstanceFields = instance.SolverInstance.AllParameters.Select((parameter) => new TransientInstanceField(parameter)).ToList();
      return new ResultObjectList<TransientInstanceField>
      {
        IsSuccess = true,
        Result = transientInstanceFields
      };



    }
  }
}
