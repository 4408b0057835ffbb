/*
 * Serializable command that removes an elementary from an Interface aggregate, passing the Port
 * and the command's Target cast to Elementary.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class DeleteElementary : Command
   {
      [DataMember]
      public Port Port { get; set; }

      [DataMember]
      public Elementary Elementary { get; set; }

      public override void Handle()
      {
         ((Interface)this.Aggregate).DeleteElementary(this.Port, (Elementary)this.Target);
      }
   }
}
