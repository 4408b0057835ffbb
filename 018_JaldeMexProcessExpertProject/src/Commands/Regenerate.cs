/*
 * A Core Command subclass that adds nothing, serialized under the Regenerate contract name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Regenerate", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Regenerate : Command
  {
  }
}
