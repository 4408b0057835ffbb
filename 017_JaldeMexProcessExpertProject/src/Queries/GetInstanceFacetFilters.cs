/*
 * Returns the distinct values of one chosen column across enabled facets of valid instances found
 * within the hierarchy given by EntityKey, optionally narrowed by caller-supplied filters.
 * ColumnName is translated through ColumnMap to an instance (I) or facet (F) SQL field, and a
 * statement joining the instance and facet tables is built. CacheQueryBuilder may append further
 * conditions with their parameters, and the statement then runs on a Statement created from the
 * current context, collecting the first column of each row as a string.
 */
namespace JaldeMex.ProcessExpert.Project.Queries
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Core.Queries;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Sql;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using Result = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result;

    /// <summary>
    ///     Retrieves the instance facet filter values.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceFacetFilters : QueryInfoWithParameters
    {
        /// <summary>
        ///     Columns to SQL fields mapping.
        /// </summary>
        private static readonly Dictionary<string, string> ColumnMap =
            new Dictionary<string, string>
                {
                    { "Identifier", "I.Identifier" },
                    { "TemplateIdentifier", "I.TemplateIdentifier" },
                    { "InstanceIdentifier", "F.InstanceIdentifier" },
                    { "FacetTemplate", "F.TemplateIdentifier" },
                    { "Path", "F.ParentPath" }
                };

        /// <summary>
        ///     Gets or sets the column name.
        /// </summary>
        [DataMember]
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the participant base type name.
        /// </summary>
        [DataMember]
        public string ParticipantBaseType { get; set; }

        /// <summary>
        ///     Gets or sets the Project Entity Key.
        /// </summary>
        [DataMember]
        public long EntityKey { get; set; }

        /// <summary>
        ///     Executes the current command.
        /// </summary>
        /// <returns>
        ///     A data response.
        /// </returns>
        public override Result Execute()
        {
            // ColumnName must be a key of ColumnMap or the indexer throws KeyNotFoundException;
            // for example, "Path" selects F.ParentPath. Table names come from Registry.GetSqlName,
            // and EntityKey is written into the text as the value tested with %INLIST against
            // I.FolderHierarchy.
            var statement = new StringBuilder(
                string.Format(
                    CultureInfo.InvariantCulture,
                    @"SELECT DISTINCT %EXACT({0}) FROM {1} I, {2} F" +
                    @"  WHERE {3} %INLIST I.FolderHierarchy" +
                    "\r\n AND I.%ID = F.Instance\r\n AND  F.IsEnabled = 1" +
                    "\r\n AND F.ParticipantBaseType = ? AND  I.IsValid = 1",
                    ColumnMap[this.ColumnName],
                    Registry.GetSqlName(typeof(ApplicationInstance)),
                    Registry.GetSqlName(typeof(InstanceFacet)),
                    this.EntityKey));

            // ParticipantBaseType fills the only placeholder in the base text, so it must stay
            // first in the parameter array.
            var parameters = new object[] { this.ParticipantBaseType };

            if (this.QueryParameters != null)
            {
                // The builder receives the same ColumnMap, so filter columns resolve to the same
                // SQL fields as the selected column.
                var query = CacheQueryBuilder.BuildExpression(this.QueryParameters, ColumnMap);

                // The expression is appended straight after the final base condition with no
                // separator added here, so any joining keyword must come from the builder.
                statement.Append(query.Expression);

                // The built parameters are written back onto QueryParameters, which changes the
                // object the caller supplied.
                this.QueryParameters.Parameters = query.Parameters.ToArray();

                // The order must match the placeholders: ParticipantBaseType first, then the
                // filter parameters in the order the built expression uses them.
                parameters = new object[] { this.ParticipantBaseType }.Concat(this.QueryParameters.Parameters).ToArray();
            }

            var result = new List<string>();
            // The using blocks dispose of both the statement and its result set even if reading
            // throws.
            using (Statement dataAccess = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
            {
                dataAccess.Prepare(statement.ToString());

                using (JaldeMex.ProcessExpert.Data.Sql.Result rsltStatement = dataAccess.Execute(parameters))
                {
                    var count = 0;
                    while (rsltStatement.Next())
                    {
                        // Only column 0 is read, the single DISTINCT column selected above.
                        var res = rsltStatement.Get<string>(0);
                        result.Add(res);

                        count++;
                    }
                }
            }

            var resultObj = new ResultObjectList<string>();
            resultObj.Result = new List<string>();
            resultObj.Result = result;

            return resultObj;
        }
    }
}
