/*
 * A serializable Unassign command with an empty body; its data and behavior come entirely from
 * VirtualizedFacetSelectionCommand.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Unassign", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Unassign : VirtualizedFacetSelectionCommand
  {
  }
}
