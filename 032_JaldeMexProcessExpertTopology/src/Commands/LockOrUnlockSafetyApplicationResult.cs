/*
 * Reports the outcome of a lock or unlock of a safety application as a Result extended by one
 * flag, IsLockResult. By its name and comment, the flag mirrors the lock-or-unlock choice made on
 * the LockOrUnlockSafety command. Nothing in this class ties the two together, so whoever builds
 * the result must set it.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.TaskFeedback;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Profile;
using JaldeMex.ProcessExpert.FoundationEssentials.Relationship;
using JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "LockOrUnlockSafetyApplicationResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class LockOrUnlockSafetyApplicationResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
  {
    #region DataContract Members

    /// <summary>
    /// Indicates if operation is Lock or Unlock
    /// </summary>
    private bool _islockresult;

    /// <summary>
    /// Indicates if operation is Lock or Unlock
    /// </summary>
    [DataMember(Name = "IsLockResult")]
    public bool IsLockResult
    {
      get { return _islockresult; }
      set
      {
        // Defaults to false, so a result built without setting this flag, or received without the
        // IsLockResult element, reads as not a lock.
        _islockresult = value;
      }
    }

    #endregion DataContract Members
  }
}
