using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Queries
{
    /// <summary>
    /// A question a client asks the server, run like a command; its Result carries the answer.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Queries")]
    public abstract class QueryInfo : CommandInfo
    {
        /// <summary>
        /// A query with no answer of its own (a helper base of other queries) fails.
        /// </summary>
        public override Result Execute()
        {
            return new Result { IsSuccess = false, ReasonForFailure = this.GetType().Name + " gives no answer of its own." };
        }
    }
}
