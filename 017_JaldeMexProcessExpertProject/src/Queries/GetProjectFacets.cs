using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This Query for Get Project Facets
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectFacets : QueryPage<ProjectFacet>
    {
        /// <summary>
        /// Identifies the column name to filter on
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> ColumnMap = new System.Collections.Generic.Dictionary<string, string>()
        {
            { "ContainerName", "C.Identifier" },
            { "Instance", "F.InstanceIdentifier" },
            { "InstanceTemplate", "F.InstanceTemplateIdentifier" },
            { "State", "F.AssignmentState" },
            { "Identifier", "F.Identifier" },
            { "FacetTemplate", "F.TemplateIdentifier" },
            { "InternalOrder", "F.InternalOrder" },
            { "AssignmentState", "F.AssignmentState" },
            { "Assignment", "F.AssignmentState" },
            { "Generation", "F.GenerationState" }
        };

        /// <summary>
        /// Type of Participants requested. ProjectFacet types are located in Project.Domain
        /// </summary>
        [DataMember]
        public string ParticipantBaseType { get; set; }

        /// <summary>
        /// Level of Container. ProjectFacet can be filtered by Control project or by project.
        /// </summary>
        [DataMember]
        public ContainerLevel ContainerLevel { get; set; }

        /// <summary>
        /// This is a method to get a page of Project Facets 
        /// </summary>
        /// <returns>
        /// This method returns a page of Project Facets.
        /// </returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            //// Defines the cache query that will be used for getting ProjectFacets
            string executable;
            // Both branches leave a single ? placeholder for the project or container key, and
            // that value is expected to be bound by the paging base class.
            if (ContainerLevel == ContainerLevel.Project)
            {
                executable = string.Format(CultureInfo.InvariantCulture, "SELECT F.%ID FROM {0} F, {1} C, {2} P " +
                   " WHERE F.Parent = C.ID AND C.ParentProject = P.ID AND C.ParentProject = ?",
                   Registry.GetSqlName(typeof(ProjectFacet)), Registry.GetSqlName(typeof(Container)), Registry.GetSqlName(typeof(Project)));

            }
            else
            {
                executable = string.Format(CultureInfo.InvariantCulture, "SELECT F.%ID FROM {0} F, {1} C WHERE F.Parent = C.ID AND F.Parent = ?", Registry.GetSqlName(typeof(ProjectFacet)), Registry.GetSqlName(typeof(Container)));
            }
            // QueryParameters must not be null here, because it is used directly both for the
            // filter expression and for the sort check below.
            QueryExpression cacheQueryExpression = CacheQueryBuilder.BuildExpression(QueryParameters, ColumnMap);

            StringBuilder cacheQuery = new StringBuilder(executable);
            cacheQuery.Append(cacheQueryExpression.Expression);
            //// add internal order to the query if we are on particular folder
            if (ContainerLevel != ContainerLevel.Project)
            {
                // When the caller has already sorted, InternalOrder is appended as a tie-breaker.
                // This assumes the expression text ends with an ORDER BY clause.
                if (QueryParameters.SortDescriptors.Any())
                {
                    if (!QueryParameters.SortDescriptors.ContainsKey("InternalOrder"))
                    {
                        cacheQuery.Append(", F.InternalOrder");
                    }
                }
                else
                {
                    // Without caller sorting, facets in a folder come out in their stored
                    // InternalOrder.
                    cacheQuery.Append(" ORDER BY  F.InternalOrder");
                }
            }

            ////Passing the various input parameters from QueryParameters to CacheQuery
            QueryParameters.Parameters = cacheQueryExpression.Parameters.ToArray();           
            // The paging base class runs CacheQuery, so the SQL must be complete before
            // base.Execute is called.
            CacheQuery = cacheQuery.ToString();

            return base.Execute();
        }
    }
}
