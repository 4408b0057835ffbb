using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Fetch the root folder for saving and retrieving include projects.
    /// </summary>

    [DataContract(Name = "GetIncludeRoot", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetIncludeRoot : Command<Folder>
    {
    }
}
