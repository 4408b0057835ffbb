/*
 * Serializable command with no data members, derived from the non-generic Command base.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class DeleteElement : Command
   {
   }
}
