using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query to get Mbtcp Server Resources.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetMbTcpServerResources : QueryInfo
  {
    /// <summary>
    /// Gets or sets the executable.
    /// </summary>
    [DataMember]
    public Executable Executable { get; set; }

    /// <summary>
    /// Gets or sets the client resource.
    /// </summary>
    [DataMember]
    public ClientResource CommunicationClient { get; set; }

    /// <summary>
    /// Uses the Executable property, not Target, so the caller must set it along with the client.
    /// </summary>
    public override Result Execute()
    {
      return (new ResultObjectList<MbTcpServer>()
      {
        IsSuccess = true,
        Result = new System.Collections.Generic.List<MbTcpServer>(Executable.GetCommunicationServers<MbTcpServer>(CommunicationClient))
      });
    }
  }
}
