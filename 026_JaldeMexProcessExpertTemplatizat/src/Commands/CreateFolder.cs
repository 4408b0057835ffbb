/*
 * Non-undoable command that creates a folder in a Group aggregate and returns it, announced
 * through a creation notification so that Command's audit progress reporting applies.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Core;
   using JaldeMex.ProcessExpert.FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class CreateFolder : Command<Folder>
   {
      /// <inheritdoc/>
      protected override Core.TransientNotification Notification => new Transient.CreateNotification((Group)this.Aggregate, typeof(Folder));

      public override Folder Handle()
      {
         var group = (Group)this.Aggregate;
         return group.CreateFolder();
      }
   }
}
