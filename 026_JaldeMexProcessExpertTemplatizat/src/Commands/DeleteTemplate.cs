/*
 * Serializable, non-undoable command carrying a template type name; it adds no handling beyond
 * Command's.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class DeleteTemplate : Command
   {
      [DataMember]
      public string Type { get; set; }
   }
}
