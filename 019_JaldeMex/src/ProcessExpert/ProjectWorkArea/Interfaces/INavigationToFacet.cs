using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Interface for navigating to project facet.
    /// </summary>
    public interface INavigationToFacet
    {
        /// <summary>
        /// Navigates to facet.
        /// </summary>
        /// <param name="projectFacetpath">The project facetpath.</param>
        /// <param name="projectFacet">The project facet.</param>
        /// <param name="projectViewModel">The project view model.</param>
        void NavigateToFacet(string projectFacetpath, ProjectFacet projectFacet, ProjectViewModel projectViewModel);
    }
}
