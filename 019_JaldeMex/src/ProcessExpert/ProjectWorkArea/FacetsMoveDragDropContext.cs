/*
 * Carries the project facets being moved by a drag-drop, in a list created empty and only settable
 * within the class.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class FacetsMoveDragDropContext
    {
        public FacetsMoveDragDropContext()
        {
            ProjectFacets = new List<ProjectFacet>();
        }

        public List<ProjectFacet> ProjectFacets { get; private set; }
    }
}
