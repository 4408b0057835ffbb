/*
 * A serializable query with no fields of its own; its type and contract name identify it.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Name = "GetMappedVjcExecutables", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class GetMappedVjcExecutables : QueryInfo
    {
    }
}
