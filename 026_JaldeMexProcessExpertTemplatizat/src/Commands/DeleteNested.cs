/*
 * Serializable command that removes a nested item from an Interface aggregate, passing the Port
 * and the command's Target cast to Nested.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class DeleteNested : Command
   {
      [DataMember]
      public Port Port { get; set; }

      [DataMember]
      public Nested Nested { get; set; }

      public override void Handle()
      {
         ((Interface)this.Aggregate).DeleteNested(this.Port, (Nested)this.Target);
      }
   }
}
