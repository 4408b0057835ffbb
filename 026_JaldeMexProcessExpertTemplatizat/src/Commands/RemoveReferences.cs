using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Transient;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Remove references.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class RemoveReferences : MultitargetCommand
  {
    #region Command Interface

    /// <summary>
    /// Notification for delete remove references.
    /// </summary>
    protected override TransientNotification Notification
    {
      get
      {
        // The name of the single reference is shown only when exactly one target is selected. With
        // several targets the notification carries just the kind. Non-Reference targets are
        // skipped by the OfType filters.
        if (Targets.Count == 1)
          return new DeleteNotification(Targets.OfType<Reference>().First(), "Reference");
        return new DeleteNotification("Reference");
      }
    }

    /// <summary>
    /// Determine that the reference can be removed.
    /// </summary>
    /// <returns>Return true if the reference can be removed.</returns>
    public override bool CanExecute()
    {
      // The check and the removal use the same filtered set of targets, so targets that are not
      // References never block or take part.
      return Root.CanRemoveReferences(Targets.OfType<Reference>());
    }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      Root.RemoveReferences(Targets.OfType<Reference>());
    }
    #endregion
  }
}
