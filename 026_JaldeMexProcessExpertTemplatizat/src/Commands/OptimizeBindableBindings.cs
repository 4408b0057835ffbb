using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Optimize bindable bindings.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class OptimizeBindableBindings : Command
  {
    /// <summary>
    /// The handle.
    /// </summary>
    public override void Handle()
    {
      ((Template)Aggregate).OptimizeBindings((IBindable)Target);
    }
  }
}
