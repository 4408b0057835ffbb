/*
 * Returns the devices that the given Device's root entity lists as mappable, copied into a new
 * list inside a successful result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query to get a mappable Device.
  /// </summary>
  /// <see cref="Executable"/>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetMappableDevices : QueryInfo
  {
    [DataMember]
    public Device Device { get; set; }

    public override Result Execute()
    {
      // Reads the root entity, not Device itself. This throws when Device is null or when the root
      // does not implement IHardwareMappableDevice.
      var collectedDevices = ((IHardwareMappableDevice)Device.RootEntity).MappableDevices;

      return new ResultObjectList<Device>() { IsSuccess = true, Result = new System.Collections.Generic.List<Device>(collectedDevices) };
    }
  }
}
