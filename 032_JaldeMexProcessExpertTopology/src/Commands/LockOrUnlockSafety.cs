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
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "LockOrUnlockSafety", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class LockOrUnlockSafety : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommand
  {
    #region DataContract Members

    /// <summary>
    /// Indicates whether High Level or Low Level exchanges (Online or Offline)
    /// </summary>
    private bool _isonline;

    /// <summary>
    /// Indicates whether High Level or Low Level exchanges (Online or Offline)
    /// </summary>
    [DataMember(Name = "IsOnline")]
    public bool IsOnline
    {
      // Offline is the default value of false, so an omitted member selects low-level exchanges.
      get { return _isonline; }
      set
      {
        _isonline = value;
      }
    }

    /// <summary>
    /// Indicates whether operation is Lock/Relinquish or Unlock/Acquire
    /// </summary>
    private bool _islockoperation;

    /// <summary>
    /// Indicates whether operation is Lock/Relinquish or Unlock/Acquire
    /// </summary>
    [DataMember(Name = "IsLockOperation")]
    public bool IsLockOperation
    {
      // Both actions are packed into one bool, with false as the default. An omitted member
      // therefore reads as Unlock/Acquire.
      get { return _islockoperation; }
      set
      {
        _islockoperation = value;
      }
    }
    #endregion

    /// <summary>
    /// Initialize has an empty body, so no defaults are applied.
    /// </summary>
    public override void Initialize()
    {
    }
  }
}
