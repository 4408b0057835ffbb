/*
 * Decides, for each requested instance key, whether that instance offers more usable facets than
 * the project has already assigned from it, and returns the answers as CandidateInformation
 * entries. Requested template type names are resolved through Registry, the project's assigned
 * instances come from its InstanceHolder, and each key is either marked a candidate at once or
 * judged by comparing two facet counts. Instances are opened through the current execution
 * context's data provider cast to Context, while facet records are looked up through the same
 * provider.
 */
namespace JaldeMex.ProcessExpert.Project.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;

    /// <summary>
    /// Responsible for query to check whether the instance of the provided template is a candidate for assignment.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceCandidateInformation : QueryInfo
    {
        /// <summary>
        ///     Gets or sets the Instance Keys.
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        public List<long> InstanceKeys { get; set; }

        /// <summary>
        ///     Gets or sets the supported Template Types.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> SupportedTemplateTypes { get; set; }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>
        /// The candidate information for each instance key.
        /// </returns>
        public override Result Execute()
        {
            var result = new ResultObjectList<CandidateInformation>
                              {
                                  Result = new List<CandidateInformation>()
                              };

            // SupportedTemplateTypes must be non-null here, since this runs before any try block.
            var supportedTypes = this.SupportedTemplateTypes.Select(Registry.GetType).ToList();

            // The cast to Context gives access to the generic Open call used for each instance
            // below.
            var context = (Context)SvcExecutionContext.Current.DataProvider;

            try
            {
                // This sits inside the outer try, so an EntityNotFoundException raised while
                // reading the project's assignments is only traced and the entries gathered so far
                // are still returned.
                var project = (Project)this.Target;

                // Materialized once so every key is matched against the same snapshot of assigned
                // instances.
                var instanceHolders = project.InstanceHolder.AssignedInstances.ToList();

                foreach (var instanceKey in this.InstanceKeys)
                {
                    // Only the first holder with a matching key is used; any later holder with the
                    // same key is ignored.
                    var item = instanceHolders.FirstOrDefault(i => i.InstanceKey == instanceKey);

                    // An instance the project has not assigned at all is always a candidate and is
                    // never opened.
                    if (item == null)
                    {
                        result.Result.Add(new CandidateInformation
                                              {
                                                  InstanceKey = instanceKey,
                                                  IsCandidate = true
                                              });

                        continue;
                    }

                    // A per-key try: a missing instance drops only this key, which then gets no
                    // entry in the result, and later keys are still processed.
                    try
                    {
                        var templateInstance = context.Open<ApplicationInstance>(instanceKey);
                        // Counts the instance's facets whose template type is supported, whose
                        // Instance is valid and which are enabled.
                        var countOfValidFacets = templateInstance.Facets.Count(
                            facet => supportedTypes.Contains(facet.Template.GetType()) && facet.Instance.IsValid
                                                                                       && facet.IsEnabled == true);

                        // Each facet key the project holds is looked up as an enabled
                        // InstanceFacet; a key with no such record yields null and is not counted,
                        // and neither is a facet of an unsupported template type.
                        var projectInstanceFacets = item.FacetKeys
                            .Select(facetKey => SvcExecutionContext.Current.DataProvider
                                .Where<InstanceFacet>("%ID = ? AND IsEnabled = ?", facetKey, true)
                                .FirstOrDefault())
                            .Count(facet => facet != null && supportedTypes.Contains(facet.Template.GetType()));

                        // The instance is a candidate only when it has strictly more valid
                        // supported facets than the project holds, so 3 against 3 gives false and
                        // 4 against 3 gives true.
                        result.Result.Add(new CandidateInformation
                                              {
                                                  InstanceKey = instanceKey,
                                                  IsCandidate = countOfValidFacets > projectInstanceFacets
                                              });
                    }
                    catch (EntityNotFoundException ex)

                    {
                        // The missing key is only traced, so callers see it as an absent entry
                        // rather than as an error.
                        PlatformServiceHub.Instance.Logger.Trace(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Instance does not exist with the key {0}." +
                                "Exception is {1}",
                                instanceKey,
                                ex.Message));
                    }
                }
            }
            catch (EntityNotFoundException ex)

            {
                // Also swallowed, so the query returns whatever entries were collected before the
                // failure.
                PlatformServiceHub.Instance.Logger.Trace(ex.Message);
            }

            return result;
        }
    }
}
