/*
 * Serializable command that adds a nested item to an Interface aggregate, passing a flow
 * direction, an Interface instance as Type, and an identifier.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class CreateNested : Command
   {
      [DataMember]
      public FlowType Flow { get; set; }

      [DataMember]
      public Interface Type { get; set; }

      [DataMember]
      public string Identifier { get; set; }

      public override void Handle()
      {
         ((Interface)this.Aggregate).CreateNested(this.Flow, this.Type, this.Identifier);
      }
   }
}
