using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// MultitargetCommand.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public abstract class MultitargetCommand : Command
  {
    /// <summary>
    /// Gets or sets all the targets like multiple selections.
    /// </summary>
    [DataMember]
    public List<object> Targets { get; set; }
  }
}
