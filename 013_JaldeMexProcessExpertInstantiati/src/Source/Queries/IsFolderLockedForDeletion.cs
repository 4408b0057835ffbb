/*
 * Query that reports whether the target folder is locked exclusively, returning the answer as a
 * successful boolean result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Instantiation.Source.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Source.Queries")]
  public class IsFolderLockedForDeletion : QueryInfo
  {
    public override Result Execute()
    {
      // Both branches report success; only the boolean value differs.
      if((Target as Folder).IsLockedExclusive())
      {
        return new ResultValue<bool> { Result = true, IsSuccess = true };
      }
      return new ResultValue<bool> { Result = false, IsSuccess = true };
    }
  }
}
