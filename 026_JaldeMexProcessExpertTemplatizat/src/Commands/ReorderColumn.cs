using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to reorder attributes inside a table
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class ReorderColumn : Command
  {
    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as BaseTemplate).ReorderColumn(Table, Source, Target as Column, IsAfter);
    }

    /// <summary>
    /// Gets or sets the table.
    /// </summary>
    [DataMember]
    public Table Table { get; set; }

    /// <summary>
    /// Gets or sets the source.
    /// </summary>
    [DataMember]
    public Column Source { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is after.
    /// </summary>
    [DataMember]
    public bool IsAfter { get; set; }
  }
}
