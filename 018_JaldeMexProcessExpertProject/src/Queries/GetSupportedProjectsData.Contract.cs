/*
 * Query request with no members of its own. It declares IList of SupportedProjectInfo as its
 * result type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Project;


namespace JaldeMex.ProcessExpert.Project.Queries
{
    [DataContract(Name = "GetSupportedProjectsData", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetSupportedProjectsData: Query<IList<SupportedProjectInfo>>
    {
    }
}
