/*
 * Query that asks the target's update/replace handler for all templates and returns them as a
 * successful list result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
  public class GetAllTemplates : QueryInfo
  {
    public override Result Execute()
    {
      // If Target does not implement the handler interface, the query still succeeds, returning an
      // empty list instead of failing.
      var handler = Target as IUpdateReplaceTemplateHandler;
      List<Template> result = new List<Template>();
      if (handler != null)
      {
        // The handler's list is returned as it is, without a copy.
        result = handler.FetchAllTemplates();
      }

      return new ResultObjectList<Template> { IsSuccess = true, Result = result };
    }
  }
}
