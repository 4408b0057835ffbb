/*
 * Returns the distinct values of one ProjectFacet column, either for a whole project or for a
 * single container, for use as filter choices. A SELECT DISTINCT statement is built from ColumnMap
 * and EntityKey, optional caller filters are appended through CacheQueryBuilder, and the statement
 * is prepared and run on the data provider's Context. GenerationState and AssignmentState values
 * are parsed as enum members and turned into display strings by the two helpers; other columns are
 * returned as read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using JaldeMex.ProcessExpert.Data.Sql;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Gets the states of all the project facets for a given project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectFacetFilters : QueryInfoWithParameters
    {
        /// <summary>
        /// Column name that needs to be filtered.
        /// </summary>
        [DataMember]
        public string ColumnName { get; set; }

        /// <summary>
        /// ContainerLevel of ProjectFacet of this project.
        /// </summary>
        [DataMember]
        public ContainerLevel ContainerLevel { get; set; }

        /// <summary>
        /// EntityKey of the current user selected.
        /// </summary>
        [DataMember]
        public long EntityKey { get; set; }

        /// <summary>
        /// Column name map
        /// </summary>
        private static readonly Dictionary<string, string> ColumnMap = new Dictionary<string, string>()
        {
            { "ContainerName", "C.Identifier" },
            { "InstanceIdentifier", "F.InstanceIdentifier" },
            { "InstanceTemplateIdentifier", "F.InstanceTemplateIdentifier" },
            { "Identifier", "F.Identifier" },
            { "TemplateIdentifier", "F.TemplateIdentifier" },
            { "InternalOrder", "F.InternalOrder" },
            { "Path", "F.Path" },
            { "AssignmentState", "F.AssignmentState" },
            { "GenerationState", "F.GenerationState" }
        };

        /// <summary>
        /// Executes the query.
        /// Returns the distinct values of the requested column
        /// </summary>
        /// <returns></returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            string executable;
            // At Project level, facets are reached through their container's ParentProject;
            // otherwise EntityKey is taken to be the parent container itself.
            // ColumnMap[ColumnName] throws KeyNotFoundException for a name that is not in the map,
            // before any SQL runs.
            if (ContainerLevel == ContainerLevel.Project)
            {
                // EntityKey is formatted into the text with InvariantCulture, so 1234 is written
                // as 1234 with no separators; only filter values travel as parameters.
                executable = string.Format(CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM {1} F, {2} C, {3} P " +
                 " WHERE F.Parent = C.ID AND C.ParentProject = P.ID AND C.ParentProject = {4}",
                 ColumnMap[ColumnName], Registry.GetSqlName(typeof(ProjectFacet)), Registry.GetSqlName(typeof(Container)), Registry.GetSqlName(typeof(Project)), EntityKey);

            }
            else
            {
                executable = string.Format(CultureInfo.InvariantCulture, "SELECT DISTINCT {0} FROM {1} F, {2} C " +
                    " WHERE F.Parent = C.ID AND F.Parent = {3}",
                    ColumnMap[ColumnName],
                    Registry.GetSqlName(typeof(ProjectFacet)),
                    Registry.GetSqlName(typeof(Container)),
                    EntityKey);
            }

            // Without QueryParameters the statement runs with no parameters and no extra filter
            // text.
            object[] parameters = new object[0];

            if (QueryParameters != null)
            {
                QueryExpression cacheQueryExpression = CacheQueryBuilder.BuildExpression(QueryParameters, ColumnMap);

                StringBuilder cacheQuery = new StringBuilder(executable);
                cacheQuery.Append(cacheQueryExpression.Expression);

                // The filter expression's parameters replace any values already on
                // QueryParameters, and the same values are passed to Execute.
                QueryParameters.Parameters = cacheQueryExpression.Parameters.ToArray();
                parameters = QueryParameters.Parameters.ToArray();
                executable = cacheQuery.ToString();
            }

            List<string> fileteredDataContainter = new List<string>();

            // The using blocks dispose of the statement and the result even if reading throws.
            using (var statement = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
            {
                statement.Prepare(executable);
                using (JaldeMex.ProcessExpert.Data.Sql.Result result = statement.Execute(parameters))
                {
                    int i = 0;
                    while (result.Next())
                    {
                        // Column 0 of each row is read as a string.
                        fileteredDataContainter.Add(result.Get<string>(0));
                        i++;
                    }
                }
            }

            ResultObjectList<string> resultList = new ResultObjectList<string>()
            {
                Result = new List<string>()
            };

            if (ColumnName == "GenerationState")
            {
                // Each distinct stored value is parsed. Enum.Parse accepts a member name or a
                // numeric string and throws for any other text, so one unreadable value makes the
                // whole query fail.
                foreach (string value in fileteredDataContainter.Distinct())
                {
                    GenerationState state = (GenerationState)Enum.Parse(typeof(GenerationState), value);
                    // The helper parses the value again and adds one display string. Two stored
                    // values can give the same string: NonGenerated and an undefined number such
                    // as 99 both become Non Generated.
                    AddGenerationStateStrings(value, resultList);
                }
            }
            else if (ColumnName == "AssignmentState")
            {
                foreach (string value in fileteredDataContainter.Distinct())
                {
                    AssignmentState state = (AssignmentState)Enum.Parse(typeof(AssignmentState), value);

                    // Display strings are added in the order of the distinct values.
                    RetrieveAssignmentStateFromEnum(state, resultList);

                }
            }
            else
            {
                // For other columns, the list as read becomes the result.
                resultList.Result = fileteredDataContainter;
            }

            return resultList;
        }

        /// <summary>
        /// This method maps the string values entered in the Result with the relevant enum value
        /// </summary>
        /// <param name="value"> the value string entered by the user </param>
        /// <param name="resultList"> the result list </param>
        private static void AddGenerationStateStrings(string value, ResultObjectList<string> resultList)
        {
            // The case is chosen by this parse; the value parsed by the caller is not passed in.
            GenerationState state = (GenerationState)Enum.Parse(typeof(GenerationState), value);
            switch (state)
            {
                case GenerationState.Generated:
                    {
                        resultList.Result.Add("Generated");
                        break;
                    }
                case GenerationState.NonGenerated:
                    {
                        resultList.Result.Add("Non Generated");
                        break;
                    }
                case GenerationState.Inconsistent:
                    {
                        resultList.Result.Add("Inconsistent");
                        break;
                    }
                case GenerationState.Unlinked:
                    {
                        resultList.Result.Add("Unlinked");
                        break;
                    }
                case GenerationState.Moved:
                    {
                        resultList.Result.Add("Moved");
                        break;
                    }
                // Values with no case of their own, such as an undefined number, are shown as Non
                // Generated.
                default:
                    {
                        resultList.Result.Add("Non Generated");
                        break;
                    }
            }
        }

        /// <summary>
        /// Method for retrieving the Assignment State from the enum
        /// </summary>
        /// <param name="state"> the required state that has to be added to the Result list </param>
        /// <param name="resultList"> the Result list </param>
        private static void RetrieveAssignmentStateFromEnum(AssignmentState state, ResultObjectList<string> resultList)
        {
            switch (state)
            {
                case AssignmentState.Assigned:
                    {
                        resultList.Result.Add("Assigned");
                        break;
                    }
                case AssignmentState.Unassigned:
                    {
                        // This display text uses a capital A, unlike the enum member name.
                        resultList.Result.Add("UnAssigned");
                        break;
                    }
                case AssignmentState.Deleted:
                    {
                        resultList.Result.Add("Deleted");
                        break;
                    }
                case AssignmentState.OutOfDate:
                    {
                        resultList.Result.Add("Out Of Date");
                        break;
                    }
                // Any other value, including an undefined number, is shown as Assigned, so in the
                // list it looks the same as a real Assigned state.
                default:
                    {
                        resultList.Result.Add("Assigned");
                        break;
                    }
            }
        }
    }
}
