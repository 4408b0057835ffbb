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
  [DataContract(Name = "SwitchToSafetyOrMaintenance", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class SwitchToSafetyOrMaintenance : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommand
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
      // The two modes are told apart only by this bool, and false is the default. A sender that
      // forgets to set it therefore gets the offline path.
      get { return _isonline; }
      set
      {
        _isonline = value;
      }
    }

    /// <summary>
    /// Indicates whether operation is Switch To Safety mode or Switch To Maintenance mode
    /// </summary>
    private bool _isswitchtosafety;

    /// <summary>
    /// Indicates whether operation is Switch To Safety mode or Switch To Maintenance mode
    /// </summary>
    [DataMember(Name = "IsSwitchToSafety")]
    public bool IsSwitchToSafety
    {
      // True and false each choose a different target mode, and false is the default. Always set
      // this explicitly.
      get { return _isswitchtosafety; }
      set
      {
        _isswitchtosafety = value;
      }
    }

    #endregion DataContract Members
    /// <summary>
    /// Initialize has an empty body, so both flags stay at the values the sender gave them.
    /// </summary>
    public override void Initialize()
    {
    }
  }
}
