using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command create a binding.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateBinding : Command<Binding>
  {
    /// <summary>
    /// Gets or sets source of the binding.
    /// </summary>
    [DataMember]
    public IBindable Source { get; set; }

    /// <summary>
    /// Gets or sets the destination of the binding.
    /// </summary>
    [DataMember]
    public IBindable Destination { get; set; }

    /// <summary>
    /// Gets or sets binding type.
    /// </summary>
    [DataMember]
    public BindingType BindingType { get; set; }

    /// <summary>
    /// The result is an Binding element.
    /// </summary>
    /// <returns>
    /// The result created element.
    /// </returns>
    public override Binding Handle()
    {
      // Source and Destination are passed in that order, so swapping them reverses the direction
      // of the binding.
      return ((BaseTemplate)Aggregate).CreateBinding(Source, Destination, BindingType);
    }
  }
}
