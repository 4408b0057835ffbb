/*
 * Builds a parameterised cache SQL query that selects instance facet IDs joined to their
 * application instances and limited to the requested template types, then hands it to the paging
 * base class. ParticipantBaseType picks one of three branches; each makes sure a CandidateState
 * filter is present, and the AssignedInstanceFacet branch can add an exclusion clause built from
 * AssignedFacetKeys. Each "?" appended here is paired with an Add to QueryParameters.Parameters in
 * the same order, so the text and the list must always be extended together. Caller filters and
 * sorts are turned into SQL through ColumnMap and appended last.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This Query for Get Instance Facets
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceFacets : QueryPage<InstanceFacet>
    {
        /// <summary>
        /// Identifies the column name to filter on
        /// </summary>
        private static readonly Dictionary<string, string> ColumnMap = new Dictionary<string, string>()
        {
            { "Identifier", "I.Identifier" },
            { "TemplateIdentifier", "I.TemplateIdentifier" },
            { "InstanceIdentifier", "F.InstanceIdentifier" },
            { "FacetTemplate", "F.TemplateIdentifier" },
            { "Path", "F.ParentPath" },
            { "InUse", "F.UsageCount" },
            { "CandidateState", "F.TemplateType" },
            { "Type", "F.TemplateType" },
        };

        /// <summary>
        /// Type of Participants requested. ProjectFacet types are located in Project.Domain
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> SupportedTemplateTypes { get; set; }

        /// <summary>
        /// Type of Participants requested. ProjectFacet types are located in Project.Domain
        /// </summary>
        [DataMember]
        public string ParticipantBaseType { get; set; }

        /// <summary>
        /// List of Participants. ProjectFacet types are located in Project.Domain
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<long> AssignedFacetKeys { get; set; }

        /// <summary>
        /// This is a method to get a page of Instance Facets 
        /// </summary>
        /// <returns>
        /// This method returns a page of Instance Facets.
        /// </returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            //// If there are no supported template types the  cache query cannot be formed because the member variables will be empty
            if (SupportedTemplateTypes == null || SupportedTemplateTypes.Count == 0)
            {
                // Returns what PopulateEmptyPage produces; on this path neither QueryParameters
                // nor CacheQuery is touched.
                return PopulateEmptyPage();
            }

            //// conditions and parameters are added based on the supported templates
            List<object> supportedTypes = SupportedTemplateTypes.Cast<object>().ToList();

            //// formulate the criteria for the query
            JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor candidateFacetCriteria = new JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor()
            {
                Name = "CandidateState",
                DataType = "string",
                DataValues = new List<CacheFilterValue>() { new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Candidate" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "Done" } }, new CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Assigned" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } } }
            };

            // Default CandidateState filter for the AssignedInstanceFacet branch, used only when
            // the caller sent none. It differs from the candidate default in which states sit
            // under In and which sit under NotIn.
            JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor assignedFacetCriteria = new JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor()
            {
                Name = "CandidateState",
                DataType = "string",
                DataValues = new List<CacheFilterValue>() { new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Done" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Assigned" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "Candidate" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } }, }
            };

            // Default for every other ParticipantBaseType value, including null or empty: Done,
            // Assigned and Candidate under In, and NotAssigned under NotIn.
            JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor acceptedFacetCriteria = new JaldeMex.ProcessExpert.Core.Queries.CacheFilterDescriptor()
            {
                Name = "CandidateState",
                DataType = "string",
                DataValues = new List<CacheFilterValue>() { new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Done" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Assigned" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.In, Values = new List<object>() { "Candidate" } }, new JaldeMex.ProcessExpert.Core.Queries.CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } } }
            };

            // Reset so that no parameters from the caller or from an earlier call are carried
            // over; from here on, each appended placeholder gets its value added to this list.
            QueryParameters.Parameters = new List<object>();
            ////Forming cache query conditions statement
            StringBuilder cacheQueryBuilder = new StringBuilder("SELECT ");

            //// if participant base type is CandidateFacet, then the query is for Assignment page. SQL query is designed differently to support special business logic
            if (!string.IsNullOrEmpty(ParticipantBaseType) && (ParticipantBaseType == "CandidateFacet"))
            {
                // The filter is matched by name only. When one exists, the FirstOrDefault call in
                // the else part uses the same name and so cannot return null.
                if (!QueryParameters.Filters.Any(item => item.Name == "CandidateState"))
                {
                    // QueryParameters.Filters is changed in place, so the added descriptor is
                    // still there after Execute returns.
                    QueryParameters.Filters.Add(candidateFacetCriteria);
                }
                else
                {
                    // A caller-supplied CandidateState filter is kept as it is and only gets an
                    // extra NotIn NotAssigned value.
                    QueryParameters.Filters.FirstOrDefault(item => item.Name == "CandidateState").DataValues.Add(new CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } });
                }

                cacheQueryBuilder.Append("F.%ID FROM " + Registry.GetSqlName(typeof(InstanceFacet)) + " F, " + Registry.GetSqlName(typeof(ApplicationInstance)) + " I WHERE F.InstanceKey = I." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " AND F.TemplateType IN (");
                // One placeholder per template type. With types [A, B] the text reads
                // "F.TemplateType IN ( ?, ?) " and Parameters receives A, then B.
                for (int i = 0; i < SupportedTemplateTypes.Count; i++)
                {
                    cacheQueryBuilder.Append(" ?");
                    QueryParameters.Parameters.Add(SupportedTemplateTypes[i]);

                    // A comma goes after every placeholder except the last.
                    if (i != SupportedTemplateTypes.Count - 1)
                    {
                        cacheQueryBuilder.Append(",");
                    }
                }

                // Closes the IN list; the trailing space separates it from whatever text is
                // appended next.
                cacheQueryBuilder.Append(") ");
            }
            else if (!string.IsNullOrEmpty(ParticipantBaseType) && (ParticipantBaseType == "AssignedInstanceFacet"))
            {
                ////if participant base type is AssignedInstanceFacet then the query is fetched for management page
                ////SQL query is designed to support the use of IN operator on the Candidate state of the InstanceFacet
                if (!QueryParameters.Filters.Any(item => item.Name == "CandidateState"))
                {
                    // Same pattern as the candidate branch, but with the assigned default filter.
                    QueryParameters.Filters.Add(assignedFacetCriteria);
                }
                else
                {
                    QueryParameters.Filters.FirstOrDefault(item => item.Name == "CandidateState").DataValues.Add(new CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } });
                }

                // Same SELECT, join and template-type list as the candidate branch, so the
                // template-type parameters come first in the list here as well.
                cacheQueryBuilder.Append("F.%ID FROM " + Registry.GetSqlName(typeof(InstanceFacet)) + " F, " + Registry.GetSqlName(typeof(ApplicationInstance)) + " I WHERE F.InstanceKey = I." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " AND F.TemplateType IN (");
                for (int i = 0; i < SupportedTemplateTypes.Count; i++)
                {
                    cacheQueryBuilder.Append(" ?");
                    QueryParameters.Parameters.Add(SupportedTemplateTypes[i]);

                    if (i != SupportedTemplateTypes.Count - 1)
                    {
                        cacheQueryBuilder.Append(",");
                    }
                }

                cacheQueryBuilder.Append(") ");
                // With keys present, a row is kept only if I.InstantiationState equals the
                // NotInstantiated value (embedded as an integer), or no matching type-2 dependency
                // exists, or a matching type-1 dependency exists. With a null or empty list no
                // clause is added.
                if (AssignedFacetKeys != null && AssignedFacetKeys.Count != 0)
                {
                    #region BuildQuery
                    ////Building query for exclusion of assigned instances as well and its dependency facets
                    cacheQueryBuilder.Append("AND ((I.InstantiationState = " + (int)InstantiationState.NotInstantiated + ") OR ("
                                               + "NOT EXISTS((SELECT 1 FROM " + Registry.GetSqlName(typeof(DependencyReference)) + " DR, "
                                               + Registry.GetSqlName(typeof(InstanceFacet)) + " F1 WHERE DR.Parent = I." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " AND DR.DependencyType = 2 AND F1." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " IN (");
                    // First copy of the keys, used to filter the second facet alias F1 by ID
                    // inside the NOT EXISTS subquery over DependencyReference DR.
                    for (int i = 0; i < AssignedFacetKeys.Count; i++)
                    {
                        cacheQueryBuilder.Append(" ?");
                        QueryParameters.Parameters.Add(AssignedFacetKeys[i]);

                        if (i != AssignedFacetKeys.Count - 1)
                        {
                            cacheQueryBuilder.Append(",");
                        }
                    }

                    // DR.DataKey LIKE F1.path || '%' requires DataKey to start with F1's path. F1
                    // must also match F on Identifier and TemplateIdentifier through LIKE and have
                    // TemplateType 2 or 4. The EXISTS subquery for DependencyType 1 opens after
                    // this.
                    cacheQueryBuilder.Append(")" + " AND DR.DataKey LIKE F1.path || '%' AND F1.Identifier LIKE F.Identifier AND F1.TemplateIdentifier LIKE F.TemplateIdentifier AND (F1.TemplateType = 2 OR F1.TemplateType = 4))) OR EXISTS(SELECT 1 FROM " +

                    Registry.GetSqlName(typeof(DependencyReference)) + " DR, " + Registry.GetSqlName(typeof(InstanceFacet)) + " F1 WHERE DR.Parent = I." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " AND DR.DependencyType = 1 AND F1." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " IN (");
                    // The keys are added a second time because the EXISTS subquery has its own
                    // placeholders. For example, with types [A, B] and keys [10, 20], Parameters
                    // reads A, B, 10, 20, 10, 20.
                    for (int i = 0; i < AssignedFacetKeys.Count; i++)
                    {
                        cacheQueryBuilder.Append(" ?");
                        QueryParameters.Parameters.Add(AssignedFacetKeys[i]);

                        if (i != AssignedFacetKeys.Count - 1)
                        {
                            cacheQueryBuilder.Append(",");
                        }
                    }

                    // F1.path <> DR.DataKey limits the type-1 case to DataKeys strictly longer
                    // than the facet path. The closing brackets end the EXISTS, the OR group and
                    // the outer AND group.
                    cacheQueryBuilder.Append(")" + " AND DR.DataKey LIKE F1.path || '%' AND F1.Identifier LIKE F.Identifier AND F1.TemplateIdentifier LIKE F.TemplateIdentifier AND (F1.TemplateType = 2 OR F1.TemplateType = 4) AND F1.path <> DR.DataKey)))");
                    #endregion
                }
            }
            else
            {
                ////if participant base type is AcceptedFacet/Any then the query is for Continuing page.
                ////SQL query is designed to support both the Include and NotIn operator on the CandidateState of the InstanceFacet
                if (!QueryParameters.Filters.Any(item => item.Name == "CandidateState"))
                {
                    // Reached for a null, empty or unrecognised ParticipantBaseType; it uses the
                    // accepted default filter.
                    QueryParameters.Filters.Add(acceptedFacetCriteria);
                }
                else
                {
                    QueryParameters.Filters.FirstOrDefault(item => item.Name == "CandidateState").DataValues.Add(new CacheFilterValue() { FilterOperator = CacheFilterOperator.NotIn, Values = new List<object>() { "NotAssigned" } });
                }

                // Same query text as the candidate branch; only the default filter differs.
                cacheQueryBuilder.Append("F.%ID FROM " + Registry.GetSqlName(typeof(InstanceFacet)) + " F, " + Registry.GetSqlName(typeof(ApplicationInstance)) + " I WHERE F.InstanceKey = I." + JaldeMex.ProcessExpert.Data.Registry.GetSqlName(typeof(Entity.__id)) + " AND F.TemplateType IN (");
                for (int i = 0; i < SupportedTemplateTypes.Count; i++)
                {
                    cacheQueryBuilder.Append(" ?");
                    QueryParameters.Parameters.Add(SupportedTemplateTypes[i]);

                    if (i != SupportedTemplateTypes.Count - 1)
                    {
                        cacheQueryBuilder.Append(",");
                    }
                }

                cacheQueryBuilder.Append(") ");
            }

            ////Appending the filter values in the cachequery
            QueryExpression cacheQueryExpression = CacheQueryBuilder.BuildExpression(QueryParameters, ColumnMap);
            // The filter text is placed after all the branch placeholders, so its parameters have
            // to be added after theirs, as the loop below does.
            cacheQueryBuilder.Append(cacheQueryExpression.Expression);
            foreach (object parameter in cacheQueryExpression.Parameters)
            {
                QueryParameters.Parameters.Add(parameter);
            }

            ////Passing the various input parameters from QueryParameters to CacheQuery
            CacheQuery = cacheQueryBuilder.ToString();

            // Hands over to the QueryPage base with CacheQuery set and with QueryParameters,
            // including the filter list changed above.
            return base.Execute();
        }
    }
}
