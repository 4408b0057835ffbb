using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Queries
{
    /// <summary>
    /// A question a client asks the server, run like a command; its Result carries the answer.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Queries")]
    public abstract class QueryInfo : CommandInfo
    {
    }
}
