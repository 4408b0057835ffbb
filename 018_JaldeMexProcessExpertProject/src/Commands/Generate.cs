/*
 * A Core Command subclass whose only added state is the IsAutoAssignment flag, serialized under
 * the Generate contract name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Generate", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Generate : JaldeMex.ProcessExpert.Core.Commands.Command
  {
    /// <summary>
    /// Defaults to false, so a Generate command left unset, or deserialized without this member, is
    /// not automatic.
    /// </summary>
    private bool _isautoassignment;
    /// <summary>
    /// Get or set if assignment is automatic or not
    /// </summary>
    [DataMember(Name = "IsAutoAssignment")]
    public bool IsAutoAssignment
    {
      get
      {
        return _isautoassignment;
      }
      set
      {
        _isautoassignment = value;
      }
    }
  }
}
