/*
 * An empty VirtualizedFacetSelectionCommand subclass registered under its own contract name.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Relink", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Relink : VirtualizedFacetSelectionCommand
  {
  }
}
