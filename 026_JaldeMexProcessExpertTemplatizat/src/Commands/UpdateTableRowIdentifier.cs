using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to update row with an identifier
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateTableRowIdentifier : Command
  {
    /// <summary>
    /// Handle the command. Update the row with given value.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as BaseTemplate).UpdateTableRowIdentifier(Table, Row, Value);
    }

    /// <summary>
    /// Gets or sets the table
    /// </summary>
    [DataMember]
    public Table Table { get; set; }

    /// <summary>
    /// Gets or sets the row, which should updated
    /// </summary>
    [DataMember]
    public Row Row { get; set; }

    /// <summary>
    /// Gets or sets the value, which should updated
    /// </summary>
    [DataMember]
    public string Value { get; set; }
  }
}
