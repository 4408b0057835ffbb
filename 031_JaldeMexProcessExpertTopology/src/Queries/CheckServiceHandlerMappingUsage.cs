/*
 * Checks a service handler's deployment state and whether other domains reference it through
 * service or communication mappings. It uses a single FetchCrossDomainUsage call on the handler.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
  /// <summary>
  /// Returns CheckServiceHandlerMappingUsage.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
  public class CheckServiceHandlerMappingUsage : QueryInfo
  {

    /// <summary>
    /// Executes the query.
    /// </summary>
    /// <returns>The query result.</returns>
    public override Result Execute()
    {
      ResultObject<CheckServiceHandlerMappingResult> result = new ResultObject<CheckServiceHandlerMappingResult>();
      result.Result = new CheckServiceHandlerMappingResult();
      // Target must be a ServiceHandler, or this cast throws.
      var serviceHandler = (ServiceHandler)this.Target;
      result.Result.IsDeployed = serviceHandler.IsDeployed();

      QueryInfo fetch = new FetchCrossDomainUsage();
      fetch.Target = serviceHandler;

      Result modificationResult = fetch.Execute();
      
     // On a failed fetch both mapping flags stay false, while IsDeployed keeps the value already
     // read.
     if (modificationResult.IsSuccess)
     {
        var usageList = ((ResultObjectList<Entity>)modificationResult).Result.Select(x => ((UsageContainer)x).UsageDescription).Distinct();
        if (usageList.Contains("Service Mapping"))
        {
          result.Result.HasServiceMapping = true;
        }
        // The two checks are independent, so a usage list holding both descriptions sets both
        // flags.
        if (usageList.Contains("Communication Mapping"))
        {
          result.Result.HasCommunicationMapping = true;
        }
     }
      
      return result;   
    }

   

  }
}
