using JaldeMex.PelveLin.Project;
using JaldeMex.PelveLin.ProjectWorkArea.Explorer;
using JaldeMex.PelveLin.Utilities;

namespace JaldeMex.PelveLin.ProjectWorkArea.Interfaces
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
