using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
  /// <summary>
  /// Returns details of service handler mapping is used or is deployed.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
  public class CheckServiceHandlerMappingResult
  {
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CheckServiceHandlerMappingResult"/> has service mapping.
    /// </summary>
    /// <value><c>true</c> if has service mapping; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool HasServiceMapping { get; set; }


    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CheckServiceHandlerMappingResult"/> has communication mapping.
    /// </summary>
    /// <value><c>true</c> if has communication mapping; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool HasCommunicationMapping { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether service handler is deployed.
    /// </summary>
    /// <value><c>true</c> if it is deployed; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsDeployed { get; set; }
  }
}
