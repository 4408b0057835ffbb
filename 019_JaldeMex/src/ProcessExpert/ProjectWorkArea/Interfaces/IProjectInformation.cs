using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Control Program Extension implements this interface which provides more information about the Control Program
    /// </summary>
    public interface IProjectInformation
    {
        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>
        /// The project.
        /// </value>
        Project.Project Project { get; set; }

        /// <summary>
        /// Gets or sets the icon key set by best extension.
        /// </summary>
        /// <value>
        /// The icon key.
        /// </value>
        string IconBrushKey { get; set; }

        /// <summary>
        /// Determines whether [is template type supported] [the specified template type].
        /// </summary>
        /// <param name="templateType">Type of the template.</param>
        /// <returns>
        ///   <c>true</c> if [is template type supported] [the specified template type]; otherwise, <c>false</c>.
        /// </returns>
        bool IsTemplateTypeSupported(Template templateType);

        /// <summary>
        /// Gets the particpant's base type supported for this extension
        /// </summary>
        string ParticipantBaseType { get; }

        /// <summary>
        /// Gets the supported facets count.
        /// </summary>
        /// <param name="facetList">The list of project facets.</param>
        /// <returns>returns number of supported facets. </returns>
        int GetSupportedFacetsCount(IList<InstanceFacet> facetList);

        /// <summary>
        /// Supporteds the assignment facet template types.
        /// </summary>
        /// <returns>List of supported template types</returns>
        List<string> SupportedAssignmentFacetTemplateTypes();
    }
}
