using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Builds the list of include projects that are saved
    /// </summary>
    [DataContract(Name = "GetIncludeProjects", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetIncludeProjects : Query<IEnumerable<Content>>
    {
    }
}
