using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Create bound input value.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateBoundedInputValue : CommandExpectedObjects
  {
    /// <summary>
    /// The handle.
    /// </summary>
    protected override void Handle()
    {
      ((Template)Aggregate).CreateBoundedInputValue((IBindable)Target);
    }
  }
}
