/*
 * Same behavior as SetProperty, differing only by the SkipUndo attribute and its data contract.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Runtime.Serialization;
   using FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   [SkipUndo]
   public class SetPositionProperty : SetProperty
   {
   }
}
