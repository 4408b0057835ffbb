/*
 * Serializable command that asks an Interface aggregate to swap the given Binding; other aggregate
 * types throw InvalidCastException.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class SwapBinding : Command
   {
      [DataMember]
      public Binding Binding { get; set; }

      public override void Handle()
      {
         ((Interface)this.Aggregate).Swap(this.Binding);
      }
   }
}
