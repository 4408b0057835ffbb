using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Templatization.Transient;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Delete Folder.
  /// Note: To prevent that the MVC undo stack will be emptied, this command has the skip undo attribute.
  /// The ChangeTracker still works fine.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  [SkipUndo]
  public class DeleteFolders : MultitargetCommand
  {
    #region Command Interface

    /// <summary>
    /// Notification for delete Folders.
    /// </summary>
    protected override TransientNotification Notification
    {
      get
      {
        // The name of the folder is shown only for a single target. Targets that are not Folders
        // are dropped by the OfType filter, so a single non-Folder target makes First throw.
        if (Targets.Count == 1)
          return new DeleteNotification(Targets.OfType<Folder>().First(), "Folder");
        return new DeleteNotification("Folder");
      }
    }

    /// <summary>
    /// Return true if the base template can be executed for deleting.
    /// </summary>
    /// <returns>Return true if the base template can be executed for deleting.</returns>
    public override bool CanExecute()
    {
      return Root.CanDeleteFolders(Targets.OfType<Folder>());
    }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      // The same OfType filter as in CanExecute is used here, so the folders that were checked are
      // the ones deleted. The SkipUndo attribute keeps this deletion off the undo stack.
      Root.DeleteFolders(Targets.OfType<Folder>());
    }
    #endregion
  }
}
