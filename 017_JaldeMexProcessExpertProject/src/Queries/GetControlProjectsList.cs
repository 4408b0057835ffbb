using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This is a query that retrieves the list of control projects which are not mapped to a given project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetControlProjectsList : QueryInfo
    {
        /// <summary>
        /// This is the key of the project whose associated control projects are required.
        /// </summary>
        [DataMember]
        public string ProjectName { get; set; }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>List of control projects.</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // If no supervision project matches ProjectName, the list stays empty and every
            // project is returned.
            List<Project> mappedControlProjects = new List<Project>();
            IList<Project> projectsList = ProjectDomainRoot.GetProjectsList();
            // The match is by Identifier, and only the first supervision project with that name is
            // used.
            SupervisionProject supProject = ProjectDomainRoot.LoadRootFolder().Projects.OfType<SupervisionProject>().FirstOrDefault(item => item.Identifier == ProjectName);

            if (supProject != null)
            {
                mappedControlProjects = supProject.GetMappedControlProjects().ToList();
            }

            foreach (Project project in mappedControlProjects)
            {
                // Remove takes out only the first equal entry, and a mapped project that is not in
                // the list is ignored.
                projectsList.Remove(project);
            }

            return new ResultObjectList<Project>() { Result = projectsList.ToList(), IsSuccess = true };
        }
    }
}
