/*
 * A serializable query with no fields of its own; its type and contract name identify it.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Name = "LoadDownloadProjectFiles", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class LoadDownloadProjectFiles : QueryInfo
    {
    }
}
