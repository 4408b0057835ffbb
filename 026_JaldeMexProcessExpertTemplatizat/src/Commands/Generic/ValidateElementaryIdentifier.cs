/*
 * Serializable command that asks an Interface aggregate to validate an elementary identifier; for
 * any other aggregate, including null, it does nothing.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class ValidateElementaryIdentifier : Command
   {
      [DataMember]
      public string Identifier { get; set; }

      public override void Handle()
      {
         var @interface = this.Aggregate as Interface;
         if (@interface == null)
         {
            return;
         }

         @interface.ValidateElementary(this.Identifier);
      }
   }
}
