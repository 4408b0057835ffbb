using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Base command class for UnAssign and Unlink facet operations
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public abstract class VirtualizedFacetSelectionCommand : VirtualizedItemSelectionCommand
    {
        /// <summary>
        /// Project Key.
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Determines whether parent container is project or not.
        /// </summary>
        [DataMember]
        public bool IsContainer { get; set; }

        /// <summary>
        /// get the list of currently selected facets in case of Single or MultiSelect
        /// This will give either the virtual or the targeted list of facets depending on whether Select All is pressed or not
        /// </summary>
        /// <returns>List of selected facets</returns>
        protected FacetSelection FindSelectedFacets()
        {
            // Items come from the data store when Select All is on, otherwise from the explicit
            // targets.
            IList<IFacetState> facetList;

            if (AllItemsSelected)
            {
                List<ProjectFacet> selectedFacetlist = new List<ProjectFacet>();

                // IsContainer picks the scope: ProjectKey is then matched against the facet's
                // parent container key, otherwise against the parent project's key.
                IEnumerable<ProjectFacet> allFacets = IsContainer ? SvcExecutionContext.Current.DataProvider.All<ProjectFacet>().Where(projectFacet => projectFacet.Parent.Key.Equals(ProjectKey)) : SvcExecutionContext.Current.DataProvider.All<ProjectFacet>().Where(projectFacet => projectFacet.Parent.ParentProject.Key.Equals(ProjectKey));

                // The four branches combine filter and exclusion keys: with filter {1,2,3} and
                // excluded {2}, the selection is {1,3}; with neither, every facet in scope.
                if (ExcludedItemKeys.Any() && !FilteredItemKeys.Any())
                {
                    selectedFacetlist.AddRange(allFacets.Where(projectFacet => !ExcludedItemKeys.Contains(projectFacet.Key)));

                }
                else if (FilteredItemKeys.Any() && ExcludedItemKeys.Any())
                {
                    selectedFacetlist.AddRange(
                         allFacets.Where(
                         projectFacet =>
                                FilteredItemKeys.Contains(projectFacet.Key) && !ExcludedItemKeys.Contains(projectFacet.Key)));
                }
                else if (FilteredItemKeys.Any() && !ExcludedItemKeys.Any())
                {
                    selectedFacetlist.AddRange(
                         allFacets.Where(
                         projectFacet =>
                                FilteredItemKeys.Contains(projectFacet.Key)));
                }
                else
                {
                    selectedFacetlist.AddRange(allFacets);
                }

                // OfType drops any ProjectFacet that does not implement IFacetState.
                facetList = selectedFacetlist.OfType<IFacetState>().ToList();
            }
            else
            {
                // Targets that are not IFacetState are dropped silently, so the selection can be
                // empty.
                facetList = AllTargets.OfType<IFacetState>().ToList();
            }

            return new FacetSelection(facetList);
        }
    }
}
