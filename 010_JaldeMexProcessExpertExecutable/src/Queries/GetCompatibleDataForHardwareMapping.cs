/*
 * Wraps the target executable's compatible hardware-mapping data in a successful result.
 * HardwareMappingInfoResult carries the mappable network information and the mappable devices as
 * two lists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query to gets all possible HardwareMappings between the executable and its project.
  /// </summary>
  /// <see cref="Executable"/>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetCompatibleDataForHardwareMapping : QueryInfo
  {
    public override Result Execute()
    {
      // Success is always reported. The cast throws when Target is not an Executable.
      return new ResultObject<HardwareMappingInfoResult>
      {
        IsSuccess = true,
        Result = ((Executable)Target).GetCompatibleDataForHardwareMapping()
      };
    }
  }

  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class HardwareMappingInfoResult : Result
  {
    /// <summary>
    /// Both lists start empty, so a freshly built result enumerates as empty rather than null.
    /// </summary>
    public HardwareMappingInfoResult()
    {
      MappableNetworkInfo = new List<MappedModuleNetworkInfo>();
      MappableDevices = new List<Device>();
    }

    /// <summary>
    /// The setters are internal, so only code in this assembly can replace these lists.
    /// </summary>
    [DataMember]
    public IList<MappedModuleNetworkInfo> MappableNetworkInfo { get; internal set; }

    [DataMember]
    public IList<Device> MappableDevices { get; internal set; }
  }
}
