/*
 * Serializable command that removes a Member, the command's Target, from a Block of a BaseTemplate
 * aggregate, after CanExecute asks the template through CanDeleteBlockMember.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class DeleteMember : Command
   {
      [DataMember]
      public Block Block { get; set; }

      /// <inheritdoc />
      public override bool CanExecute()
      {
         return ((BaseTemplate)this.Aggregate).CanDeleteBlockMember(this.Block, (Member)this.Target);
      }

      public override void Handle()
      {
         ((BaseTemplate)this.Aggregate).DeleteBlockMember(this.Block, (Member)this.Target);
      }
   }
}
