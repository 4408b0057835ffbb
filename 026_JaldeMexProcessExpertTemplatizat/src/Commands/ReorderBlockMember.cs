using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to reorder block members.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class ReorderBlockMember : Command
  {
    /// <summary>
    /// Gets or sets the reference.
    /// </summary>
    [DataMember]
    public Member Reference { get; set; }

    /// <summary>
    /// Gets or sets the block.
    /// </summary>
    [DataMember]
    public Block Block { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is after.
    /// </summary>
    [DataMember]
    public bool IsAfter { get; set; }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as BaseTemplate).ReorderBlockMember(Block, Target as Member, Reference, IsAfter);
    }
  }
}
