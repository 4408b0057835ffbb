using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Transient;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// DeleteReference Command.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class DeleteReferences : MultitargetCommand
  {
    #region Command Interface

    /// <summary>
    /// Flag for template is Used at any location.
    /// </summary>
    [DataMember]
    public bool IsUsed { get; set; }

    /// <summary>
    /// Notification for Delete reference.
    /// </summary>
    protected override TransientNotification Notification
    {
      get
      {
        // The notification names the template behind the single reference, not the reference
        // itself.
        if (Targets.Count == 1)
          return new DeleteNotification(Targets.OfType<Reference>().First().Target, "Template");
        return new DeleteNotification("Template");
      }
    }

    /// <summary>
    /// Indicate if the reference can be deleted.
    /// </summary>
    /// <returns>Return true if the reference can be deleted.</returns>
    public override bool CanExecute()
    {
      var result = Root.CanDeleteReferences(Targets.OfType<Reference>());
      // IsUsed is set as a side effect of this check. It is true only when the references can be
      // neither deleted nor removed, so a caller must run CanExecute before reading it.
      IsUsed = !Root.CanRemoveReferences(Targets.OfType<Reference>()) && !result;
      return result;
    }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      Root.DeleteReferences(Targets.OfType<Reference>());
    }
    #endregion
  }
}
