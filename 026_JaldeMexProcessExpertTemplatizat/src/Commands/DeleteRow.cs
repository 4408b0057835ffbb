using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Delete the table row.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class DeleteRow : Command
  {
    /// <summary>
    /// The table which holds the row.
    /// </summary>
    [DataMember]
    public Table Table { get; set; }

    /// <summary>
    /// Handle the command. Delete the table row.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as BaseTemplate).DeleteTableRow(Table, Target as Row);
    }
  }
}
