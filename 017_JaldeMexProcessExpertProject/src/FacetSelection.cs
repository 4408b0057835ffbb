/*
 * Wraps a list of selected facet states and replaces a null list with an empty one, so
 * SelectedFacets is never null.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project
{
    public class FacetSelection
    {
        public bool IsMultiSelect { get; private set; }

        public IList<IFacetState> SelectedFacets { get; private set; }

        public FacetSelection(IList<IFacetState> facetStates)
        {
            SelectedFacets = facetStates ?? new List<IFacetState>();
            // IsMultiSelect is true whenever at least one state is passed. A list with one entry
            // gives true, and a null or empty list gives false.
            IsMultiSelect = facetStates != null && facetStates.Count > 0;
        }
    }
}
