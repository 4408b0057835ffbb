/*
 * Serializable, non-undoable command carrying a Template; its result comes from the default
 * handling of Command<BaseTemplate>.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class EditTemplate : Command<BaseTemplate>
   {
      [DataMember]
      public BaseTemplate Template { get; set; }
   }
}
