/*
 * Non-undoable command that returns the Root obtained from Root.GetOrCreateRoot, wrapped in a
 * successful result.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using Data;
   using FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class GetOrCreateRoot : Command<Root>
   {
      public override Root Handle()
      {
         return Root.GetOrCreateRoot();
      }
   }
}
