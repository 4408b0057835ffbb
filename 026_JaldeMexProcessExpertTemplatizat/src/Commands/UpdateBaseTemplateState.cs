using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Transient;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// State update of a base template.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateBaseTemplateState : Command
  {
    #region Command Interface

    /// <summary>
    /// Notification for base template state update.
    /// </summary>
    protected override TransientNotification Notification =>
      new TransientNotification("Update", Helper.Format((BaseTemplate)Target), "Update");

    /// <summary>
    /// The state to be updated.
    /// </summary>
    [DataMember]
    public StateType State { get; set; }

    /// <summary>
    /// Return true if the state can be updated.
    /// </summary>
    /// <returns>Return true if the state can be updated.</returns>
    public override bool CanExecute() => Root.CanUpdateBaseTemplateState((BaseTemplate)Target);

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle() => Root.UpdateBaseTemplateState((BaseTemplate)Target, State);
    #endregion
  }
}
