using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Delete the binding.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class DeleteBinding : Command
  {
    /// <summary>
    /// Determine that the binding can be executed.
    /// </summary>
    /// <returns>Return true if the binding can be deleted.</returns>
    public override bool CanExecute()
    {
      // The aggregate must be a BaseTemplate and the target a Binding, otherwise the cast throws.
      return ((BaseTemplate)Aggregate).CanDeleteBinding((Binding)Target);
    }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      ((BaseTemplate)Aggregate).DeleteBinding((Binding)Target);
    }
  }
}
