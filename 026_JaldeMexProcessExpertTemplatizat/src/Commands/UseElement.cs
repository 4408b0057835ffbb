using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to use an element, i.e. add the element to the recently used colleciton.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UseElement : Command
  {
    /// <summary>
    /// Handle the command. Mark the element as recently used.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as Template).UseElement(Target as Element, Position);
    }

    /// <summary>
    /// Gets or sets the position that specifies how the element should be
    /// layed out within the canvas.
    /// </summary>
    [DataMember]
    public Position Position { get; set; }
  }
}
