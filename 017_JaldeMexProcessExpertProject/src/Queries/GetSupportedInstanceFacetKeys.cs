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
    /// This query class is used for fetching the supported instance facet keys which includes all the instances and their keys
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetSupportedInstanceFacetKeys : QueryInfo
    {
        /// <summary>
        /// This is the list of supported template type identifier filter values.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> SupportedTemplateTypes { get; set; }

        /// <summary>
        /// This method executes the query for the required purpose
        /// </summary>
        /// <returns> The result which is a list of instance data and facet data</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // SupportedTemplateTypes must not be null. Each name is resolved to a Type through the
            // Registry, and a facet counts only if its template's exact runtime type is in this
            // list, so subclasses are not matched.
            List<Type> supportedTypes = SupportedTemplateTypes.Select(item => JaldeMex.ProcessExpert.Data.Registry.GetType(item)).ToList();

            IEnumerable<ApplicationInstance> contextObject = ((Context)SvcExecutionContext.Current.DataProvider).All<ApplicationInstance>();

            ResultObjectList<InstanceFacetCount> result = new ResultObjectList<InstanceFacetCount>() { Result = new List<InstanceFacetCount>() };

            // Every ApplicationInstance gets an entry, including a FacetCount of zero, and only
            // enabled facets whose instance is valid are counted.
            foreach (InstanceFacetCount facetCount in contextObject.Select(instance => new InstanceFacetCount() { InstanceKey = instance.Key, FacetCount = instance.Facets.Count(item => supportedTypes.Contains(item.Template.GetType()) && item.Instance.IsValid && item.IsEnabled), }))
            {
                result.Result.Add(facetCount);
            }

            return result;
        }
    }
}
