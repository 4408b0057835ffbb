using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Create the rule for the given table.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateRule : Command
  {
    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as BaseTemplate).CreateTableRule(Target as Table);
    }
  }
}
