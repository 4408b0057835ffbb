/*
 * Lists the Modbus TCP clients of the target executable, copied into a new list inside a
 * successful result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query for Modbus Tcp Communication.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetMbTcpCommunicationClients : QueryInfo
  {
    /// <summary>
    /// Gets or sets the executable.
    /// </summary>
    [DataMember]
    public Executable Executable { get; set; }

    public override Result Execute()
    {
      // Overwrites the Executable property with Target, so any value set on the query before
      // execution is ignored.
      Executable = (Executable)Target;
      // Success is reported even when the executable has no such clients.
      return (new ResultObjectList<MbTcpClient>()
      {
        IsSuccess = true,
        Result = new System.Collections.Generic.List<MbTcpClient>(Executable.GetCommunicationClients<MbTcpClient>())
      });
    }
  }
}
