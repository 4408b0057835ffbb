/*
 * Carries the outcome of a switch between safety and maintenance mode as a Result with one extra
 * flag, IsSwitchToSafetyResult, serialized under that element name.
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
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "SwitchToSafetyOrMaintenanceModeResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class SwitchToSafetyOrMaintenanceModeResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result 
  {
    #region DataContract Members

    /// <summary>
    /// Indicates if Switch To Safety operation is Success or Failure
    /// </summary>
    private bool _isswitchtosafetyresult;

    /// <summary>
    /// Indicates if Switch To Safety operation is Success or Failure
    /// </summary>
    [DataMember(Name = "IsSwitchToSafetyResult")]
    public bool IsSwitchToSafetyResult
    {
      // Returns the stored flag; nothing is derived.
      get { return _isswitchtosafetyresult; }
      set
      {
        // Defaults to false, which is also what a receiver gets when the sender omits the element,
        // so a missing value cannot be told apart from an explicit false.
        _isswitchtosafetyresult = value;
      }
    }

    #endregion DataContract Members
  }
}
