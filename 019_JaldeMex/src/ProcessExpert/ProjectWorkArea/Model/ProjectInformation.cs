/*
 * Decides which templates a project participant supports, by default Composite only, and counts
 * valid, enabled facets against that check; subclasses override the check to widen support.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Model
{
    public abstract class ProjectInformation : IProjectInformation
    {
        #region Properties

        #region Public

        public abstract string ParticipantBaseType { get;  }

        public Project.Project Project { get; set; }

        public string IconBrushKey { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Public

        public virtual bool IsTemplateTypeSupported(Template templateType)
        {
            return templateType is Composite;
        }

        public int GetSupportedFacetsCount(IList<InstanceFacet> facetList)
        {
            // A facet counts only when its template passes the overridable support check, its
            // instance is valid and it is enabled; three Composite facets with one disabled give
            // two.
            return facetList.Count(instanceFacet => IsTemplateTypeSupported(instanceFacet.Template) && instanceFacet.Instance.IsValid && instanceFacet.IsEnabled);
        }

        public virtual List<string> SupportedAssignmentFacetTemplateTypes()
        {
            // Separate from IsTemplateTypeSupported, so overriding one leaves the other unchanged.
            return new List<string>() { typeof(Composite).FullName };
        }

        #endregion

        #endregion
    }
}
