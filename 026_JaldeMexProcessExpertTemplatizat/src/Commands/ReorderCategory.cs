using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to reorder a parameter category
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class ReorderCategory : Command
  {
    /// <summary>
    /// Gets or sets the category should be moved
    /// </summary>
    [DataMember]
    public Category Source { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the category should placed after the destination category
    /// </summary>
    [DataMember]
    public bool IsAfter { get; set; }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as Template).ReorderCategory(Source, Target as Category, IsAfter);
    }
  }
}
