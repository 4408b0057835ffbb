using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
  /// <summary>
  /// Returns details of communciation and hardware mapping is used or is deployed.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
  public class CheckCommunicationHardwareMappingResult
  {
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CheckCommunicationHardwareMappingResult"/> has communication mapping.
    /// </summary>
    /// <value><c>true</c> if has communication mapping; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool HasCommunicationMapping { get; set; }


    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CheckCommunicationHardwareMappingResult"/> has hardware mapping.
    /// </summary>
    /// <value><c>true</c> if has hardware mapping; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool HasHardwareMapping { get; set; }
  }
}
