using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to update port Elementary Direction
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdatePortElementaryDirection : Command<Result>
  {
    /// <summary>
    /// Handle the command
    /// </summary>
    public override Result Handle()
    {
      ((Interface)Aggregate).UpdatePortElementaryDirection(Port, (Elementary)Target, NewDirection);
      // The Result is always empty. Failures can only surface as exceptions from the update.
      return new Result();
    }

    /// <summary>
    /// Port that should be Update
    /// </summary>
    [DataMember]
    public Port Port { get; set; }

    /// <summary>
    /// The new direction of the Port
    /// </summary>
    [DataMember]
    public DirectionType NewDirection { get; set; }
  }
}
