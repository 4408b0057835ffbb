using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class IsServiceSupported : QueryInfo
  {
    /// <summary>
    /// Gets or sets the engine which needs to describe the service mapping.
    /// </summary>
    [DataMember]
    public IEngine Engine { get; set; }

    /// <summary>
    /// Gets or sets the service for which the mapping needs to be described.
    /// </summary>
    [DataMember]
    public PeService Service { get; set; }

    /// <summary>
    /// IsSuccess is always true; a null Result means the engine has no handler for the service.
    /// </summary>
    public override Result Execute()
    {
      string reportDetails;
      var result = new ResultObject<EngineInfo>() { IsSuccess = true };
      // The report text from the lookup is not returned.
      IList<ServiceHandler> serviceHandler = ((Executable)Target).GetServiceMappingHandler(Service, Engine, out reportDetails);
      if (serviceHandler.Any())
      {
        result.Result = new EngineInfo() { Engine = Engine, ServiceHandler = serviceHandler };
      }

      return result;
    }
  }
}
