/*
 * Non-undoable command that creates a template of the named Type inside a Group aggregate and
 * returns it, with a creation notification whose type is resolved through Registry.GetType.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System;
   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Core;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.FoundationEssentials;
   using JaldeMex.ProcessExpert.Templatization.Transient;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class CreateTemplate : Command<BaseTemplate>
   {
      [DataMember]
      public string Type { get; set; }

      /// <inheritdoc/>
      protected override Core.TransientNotification Notification => new CreateNotification(Root.Instance, Registry.GetType(this.Type));

      public override BaseTemplate Handle()
      {
         // Makes sure the root exists before creating the template; the returned root is not
         // needed here.
         Root.GetOrCreateRoot();
         return Root.CreateTemplate((Group)this.Aggregate, this.Type);
      }
   }
}
