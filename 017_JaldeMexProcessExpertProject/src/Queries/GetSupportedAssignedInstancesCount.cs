using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This Query fetches the list of Instance keys with their corresponding facet count for the associated project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetSupportedAssignedInstancesCount : QueryInfo
    {
        /// <summary>
        /// This is the list of supported template type identifier filter values.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> SupportedTemplateTypes { get; set; }

        /// <summary>
        /// This method executes the query.
        /// </summary>
        /// <returns>Returns the list of Instance Key and Facet Count</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            ResultObjectList<InstanceFacetCount> result = new ResultObjectList<InstanceFacetCount>() { Result = new List<InstanceFacetCount>() };
            // Target must be a Project, otherwise the cast throws InvalidCastException.
            IList<AssignedInstances> assignedInstances = ((Project)Target).InstanceHolder.AssignedInstances;
            List<Type> supportedTypes = SupportedTemplateTypes.Select(item => JaldeMex.ProcessExpert.Data.Registry.GetType(item)).ToList();

            foreach (AssignedInstances item in assignedInstances)
            {
                // Each facet key is opened one by one, so the cost grows with the number of
                // assigned facets. Disabled facets and unsupported template types are not counted.
                int assignedFacetCount = item.FacetKeys.Select(facetKey => SvcExecutionContext.Current.DataProvider.Open<InstanceFacet>(facetKey)).Count(instanceFacet => instanceFacet.IsEnabled && supportedTypes.Contains(instanceFacet.Template.GetType()));
                result.Result.Add(new InstanceFacetCount() { InstanceKey = item.InstanceKey, FacetCount = assignedFacetCount });
            }

            return result;
        }
    }
}
