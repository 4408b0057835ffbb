/*
 * Locks each BaseEntity among the command's targets for viewing, tagging each lock with a purpose
 * supplied by the caller or a default, and then reports success.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Instantiation.Commands
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
  public class GetLockOnInstancesForViewing : StaticMultitargetCommand
  {
    [DataMember]
    public string Purpose { get; set; }

    #region CommandInfo implementation
    public override Result Execute()
    {
      // A null or empty Purpose falls back to "viewing".
      string purpose = string.IsNullOrEmpty(Purpose) ? "viewing" : Purpose;

      // OfType skips targets that are not BaseEntity, so a mixed selection is not an error; each
      // lock is keyed by the instance's own Identifier.
      foreach (BaseEntity instance in AllTargets.OfType<BaseEntity>())
      {
        instance.LockForViewing(instance.Identifier, purpose);  
      }
      // Success is set without any check; an exception thrown by LockForViewing propagates instead
      // of producing a failed result.
      return new Result { IsSuccess = true };
    }

    public override bool CanExecute()
    {
      return true;
    }

    public override void Initialize()
    {
      
    }

    #endregion
  }
}
