using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to move node from a group to another.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class Move : Command
  {
    #region Command Interface

    /// <summary>
    /// Notification for move.
    /// </summary>
    protected override TransientNotification Notification
    {
      get
      {
        // The kind is "Reference" only when every item is a reference. An empty SourceList also
        // yields "Reference", since All is true on an empty sequence.
        var operation = SourceList.All(t => t is Reference) ? "Reference" : "Folder";
        return new TransientNotification(
                    "Move", Helper.Format(Aggregate), Domain.ActionMessage("Move {0}", operation), operation);
      }
    }

    /// <summary>
    /// Gets the list of items to move.
    /// </summary>
    [DataMember]
    public List<object> SourceList { get; set; }

    /// <summary>
    /// Return true if the move comand can be executed.
    /// </summary>
    /// <returns>Return true if the command can be executed.</returns>
    public override bool CanExecute()
    {
      // The Cast call throws if any item is not a Node. A null SourceList throws before Root is
      // called.
      return Root.CanMove(Target as Group, SourceList.Cast<Node>());
    }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      Root.Move(Target as Group, SourceList.Cast<Node>());
    }
    #endregion
  }
}
