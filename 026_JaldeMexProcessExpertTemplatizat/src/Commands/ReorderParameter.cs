using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to reorder a parameter
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class ReorderParameter : Command
  {
    /// <summary>
    /// Gets or sets the parameter should be moved
    /// </summary>
    [DataMember]
    public Parameter Source { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the parameter should placed after the destination parameter
    /// </summary>
    [DataMember]
    public bool IsAfter { get; set; }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as Template).ReorderParameter(Source, Target as Parameter, IsAfter);
    }
  }
}
