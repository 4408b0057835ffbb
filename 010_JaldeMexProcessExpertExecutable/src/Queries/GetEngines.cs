using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query which returns the engines which contains services.
  /// </summary>
  /// <see cref="Executable"/>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetEngines : QueryInfo
  {
    /// <summary>
    /// Gets or sets the service for which the mapping needs to be done.
    /// </summary>
    [DataMember]
    public PeService Service { get; set; }
    
    /// <summary>
    /// Execute the GetEngines query.
    /// </summary>
    /// <returns>The result message containing the list of
    /// compatible engines.</returns>
    public override Result Execute()
    {
      // Returns each compatible engine with the handlers that can take the service.
      return new ResultObject<IList<EngineInfo>> { IsSuccess = true, Result = ((Executable)Target).GetCompatibleEngines(Service) };
    }
  }
}
