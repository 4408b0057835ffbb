/*
 * Serializable command that adds no data members; its ExpectedObjectsResult result comes through
 * CommandExpectedObjects.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class CreateDeferredPort : CommandExpectedObjects
   {
   }
}
