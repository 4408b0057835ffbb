/*
 * A serializable Reassign command with no members of its own; its data and behavior come from
 * VirtualizedFacetSelectionCommand.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Reassign", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Reassign : VirtualizedFacetSelectionCommand
  {
  }
}
