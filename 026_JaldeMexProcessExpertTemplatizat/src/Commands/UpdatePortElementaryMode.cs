using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to Update Port Elementary Mode
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdatePortElementaryMode : Command<Result>
  {
    /// <summary>
    /// Handle the command
    /// </summary>
    public override Result Handle()
    {
      ((Interface)Aggregate).UpdatePortElementaryMode(Port, (Elementary)Target, ToDirectMode);
      // The Result is always empty. Failures can only surface as exceptions from the update.
      return new Result();
    }

    /// <summary>
    /// Port that should be update
    /// </summary>
    [DataMember]
    public Port Port { get; set; }

    /// <summary>
    /// Transform the Port to Direct Mode if value is true
    /// </summary>
    [DataMember]
    public bool ToDirectMode { get; set; }
  }
}
