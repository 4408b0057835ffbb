using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Create nested rule column.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateNestedRuleColumn : Command
  {
    /// <summary>
    /// The can execute.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public override bool CanExecute()
    {
      // A failed cast of the aggregate to Interface or of the target to Nested throws instead of
      // returning false.
      return ((Interface)Aggregate).CanCreateNestedRuleColumn((Nested)Target);
    }

    /// <summary>
    /// The handle.
    /// </summary>
    public override void Handle()
    {
      ((Interface)Aggregate).CreateNestedRuleColumn((Nested)Target);
    }
  }
}
