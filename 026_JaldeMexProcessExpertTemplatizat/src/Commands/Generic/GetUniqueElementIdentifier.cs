/*
 * Command that returns an identifier produced from the requested one by the BaseTemplate
 * aggregate's GetUniqueIdentiifer, wrapped in the successful result of Command<string>.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class GetUniqueElementIdentifier : Command<string>
   {
      [DataMember]
      public string Identifier { get; set; }

      public override string Handle()
      {
         return ((BaseTemplate)this.Aggregate).GetUniqueIdentiifer(this.Identifier);
      }
   }
}
