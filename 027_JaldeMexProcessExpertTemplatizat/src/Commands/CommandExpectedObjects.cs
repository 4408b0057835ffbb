/*
 * Abstract data-contract base that fixes the result type to ExpectedObjectsResult for every
 * command derived from it; it adds no members of its own.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public abstract class CommandExpectedObjects : Command<ExpectedObjectsResult>
   {
   }
}
