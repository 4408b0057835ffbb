using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Templatization.Queries;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This class is Query which retrieves the Project Additional Data for DataServer Placement 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetSupportedProjectsData : Query<IList<SupportedProjectInfo>>
    {
        /// <summary>
        /// This method deals with Project's End Point Data Retrieval
        /// </summary>
        ///<returns>Returns list of supported projects</returns>
        public override IList<SupportedProjectInfo> Handle()
        {
            InstanceFacet instanceFacet = Target as InstanceFacet;
            if (instanceFacet != null)
            {
                // A non-InstanceFacet target returns null rather than an empty list, so callers
                // must handle null.
                return ProjectDomainRoot.GetSupportedProjects(instanceFacet);
            }
            else
            {
                return null;
            }
        }
    }
}
