/*
 * Serializable command that adds an elementary to an Interface aggregate from the flow, canonical
 * type, identifier and description it carries.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using Core.Enums;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class CreateElementary : Command
   {
      [DataMember]
      public FlowType Flow { get; set; }

      [DataMember]
      public CanonicalType Type { get; set; }

      [DataMember]
      public string Identifier { get; set; }

      [DataMember]
      public string Description { get; set; }

      public override void Handle()
      {
         // The aggregate must be an Interface; any other entity throws InvalidCastException.
         var @interface = (Interface)this.Aggregate;
         @interface.CreateElementary(this.Flow, this.Type, this.Identifier, this.Description);
      }
   }
}
