using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This is a Query to fetch the ProjectDomainRoot object.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectRoot : QueryInfo
    {
        /// <summary>
        /// This is a method to execute the Query 
        /// </summary>
        /// <returns>
        /// This method returns ResultObject Containing the ProjectDomainRoot.
        /// </returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // The root folder is loaded again on every execution of this query.
            ProjectDomainRoot projectRoot = ProjectDomainRoot.LoadRootFolder();

            return new ResultObject<ProjectDomainRoot> { IsSuccess = true, Result = projectRoot };
        }
    }
}
