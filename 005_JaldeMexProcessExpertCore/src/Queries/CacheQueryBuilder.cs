using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Generate query for cache dynamic query.
    /// </summary>
    public static class CacheQueryBuilder
    {
        /// <summary>
        /// A dictionary of filter operator values.
        /// </summary>
        private static readonly Dictionary<FilterOperator, string> CacheOperators = new Dictionary<FilterOperator, string>
                                                                               {
                                                                                  { FilterOperator.IsEqualTo, " = " },
                                                                                  { FilterOperator.IsNotEqualTo, " <> " },
                                                                                  { FilterOperator.IsGreaterThan, " > " },
                                                                                  { FilterOperator.IsGreaterThanOrEqualTo, " >= " },
                                                                                  { FilterOperator.IsLessThan, " < " },
                                                                                  { FilterOperator.IsLessThanOrEqualTo, " <= " },
                                                                                  { FilterOperator.StartsWith, " %STARTSWITH " },
                                                                                  { FilterOperator.EndsWith, " LIKE " },
                                                                                  { FilterOperator.Contains, "  LIKE  " },
                                                                                  { FilterOperator.DoesNotContain, " NOT LIKE " },
                                                                                  { FilterOperator.IsNull, "  IS NULL  " },
                                                                                  { FilterOperator.IsNotNull, "  IS NOT NULL  " },
                                                                                  { FilterOperator.IsContainedIn, " IN " },
                                                                                  { FilterOperator.IsNotContainedIn, " NOT IN " },
                                                                                  { FilterOperator.IsNotEmpty, " NOT '' " },
                                                                                  { FilterOperator.IsEmpty, " '' " },
                               };

        /// <summary>
        /// Pattern of a plain or qualified column identifier.
        /// </summary>
        private static readonly Regex ColumnIdentifierPattern = new Regex(@"^[A-Za-z_%][A-Za-z0-9_%]*(\.[A-Za-z_%][A-Za-z0-9_%]*)*$", RegexOptions.CultureInvariant);

        /// <summary>
        /// Builds the expression by appending sort, oder by and filter expression to the query.
        /// </summary>
        /// <param name="parameters">The parameters needed to build the query.</param>
        /// <param name="columnMap">Maps the name of the columns with their aliases in SQL.</param>
        /// <returns>Returns an instance of <see cref="QueryExpression"/>.</returns>
        public static QueryExpression BuildExpression(QueryParameters parameters, Dictionary<string, string> columnMap)
        {
            // Parameters supplied by the caller come first, so the "?" placeholders added by the
            // filters below bind after them in the same order.
            QueryExpression expression = new QueryExpression();

            // If parameters are not null, then add it to the query parameters.
            if (parameters.Parameters != null)
            {
                expression.Parameters.AddRange(parameters.Parameters);
            }

            StringBuilder filterExpressionBuilder = new StringBuilder();
            StringBuilder finalExpressionBuilder = new StringBuilder();

            // If there are filters available, then build the filter expression.
            if (parameters.ColumnFilters != null)
            {
                // Each column with at least one value adds " AND (...)", so the expression starts
                // with " AND " and is meant to be appended after an existing WHERE condition.
                GetValue(parameters, columnMap, filterExpressionBuilder, expression);
            }

            // If filter expression is not empty then append it to final expression.
            if (!string.IsNullOrEmpty(filterExpressionBuilder.ToString()))
            {
                finalExpressionBuilder.Append(" ");
                finalExpressionBuilder.Append(filterExpressionBuilder);
            }

            // A space is always appended, so with no filters and no sort the expression is a
            // single space rather than empty.
            finalExpressionBuilder.Append(" ");
            string sortExpression = BuildSortExpression(parameters, columnMap).ToString();
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Several descriptors join with ", ". A descending one also ends with a line
                // break, e.g. "Name DESC \r\n, Id".
                finalExpressionBuilder.Append(" ORDER BY ");
                finalExpressionBuilder.Append(sortExpression);
            }

            // Append the Filter and Sort Expression to QueryExpression.
            expression.Expression = finalExpressionBuilder.ToString();
            return expression;
        }

        /// <summary>
        /// Gets the value of a cache column filter.
        /// </summary>
        /// <param name="parameters">The parameters needed for the cache filter.</param>
        /// <param name="columnMap">Maps the name of the columns with their aliases in SQL.</param>
        /// <param name="filterExpressionBuilder">Expression to build filters.</param>
        /// <param name="expression">The query expression used.</param>
        private static void GetValue(QueryParameters parameters, Dictionary<string, string> columnMap, StringBuilder filterExpressionBuilder, QueryExpression expression)
        {
            // A null Filters list on any column throws here, while an empty list is skipped and
            // adds nothing.
            foreach (CacheColumnFilter filter in parameters.ColumnFilters)
            {
                if (filter.Filters.Any())
                {
                    filterExpressionBuilder.Append(" AND ");
                    filterExpressionBuilder.Append("(");
                    bool isFirstElement = true;

                    foreach (var filterValue in filter.Filters)
                    {
                        if (!isFirstElement)
                        {
                            // The logical condition of the first value is ignored; each later
                            // value's condition joins it to the one before it.
                            var value = filterValue.LogicalCondition == LogicalOperator.And ? " AND " : " OR ";
                            filterExpressionBuilder.Append(value);
                        }
                        else
                        {
                            isFirstElement = false;
                        }

                        BuildExpression(filterValue, filterExpressionBuilder, filter, expression, columnMap);
                    }

                    filterExpressionBuilder.Append(")");
                }
            }
        }

        /// <summary>
        /// Builds the sort expression.
        /// </summary>
        /// <param name="parameters">The parameters for the query.</param>
        /// <param name="columnMap">Maps the name of the columns with their aliases in SQL.</param>
        /// <returns>The sort expression built.</returns>
        private static StringBuilder BuildSortExpression(QueryParameters parameters, Dictionary<string, string> columnMap)
        {
            // Dictionary order sets the sort priority, and keys are resolved like filter columns,
            // so an unknown key that is not a valid identifier throws.
            StringBuilder sortExpressionBuilder = new StringBuilder();
            if (parameters.SortDescriptors != null)
            {
                foreach (var sortDscriptor in parameters.SortDescriptors)
                {
                    if (!string.IsNullOrEmpty(sortExpressionBuilder.ToString()))
                    {
                        sortExpressionBuilder.Append(", ");
                    }

                    string sortField = ResolveColumnName(sortDscriptor.Key, columnMap);

                    sortExpressionBuilder.Append(sortField);
                    if (sortDscriptor.Value == ListSortDirection.Descending)
                    {
                        sortExpressionBuilder.AppendLine(" DESC ");
                    }
                }
            }

            return sortExpressionBuilder;
        }

        /// <summary>
        /// Builds filter expression using the filter values.
        /// </summary>
        /// <param name="cacheFilterValue">The filter values.</param>
        /// <param name="filterExpressionBuilder">Expression builder to build an expression.</param>
        /// <param name="filter">The cache column filter.</param>
        /// <param name="expression">The query expression used.</param>
        /// <param name="columnMap">Dictionary containing aliases for columns.</param>
        private static void BuildExpression(CacheFilterValue cacheFilterValue, StringBuilder filterExpressionBuilder, CacheColumnFilter filter, QueryExpression expression, Dictionary<string, string> columnMap)
        {
            // The value is read as a string for underscore escaping and wildcard wrapping; the
            // other operators bind the original value as it is.
            string value = Convert.ToString(cacheFilterValue.Value);
            string parameter = GetParameterForFilterDescriptors(cacheFilterValue);
            string columnName = ResolveColumnName(filter.ColumnName, columnMap);

            filterExpressionBuilder.AppendLine();
            filterExpressionBuilder.Append(columnName);
            // An operator missing from CacheOperators throws KeyNotFoundException.
            filterExpressionBuilder.Append(CacheOperators[cacheFilterValue.Operator]);

            if (value != null)
            {
                // An underscore is a single-character wildcard in LIKE, so it is escaped before
                // the "%" wrapping. For example "a_b" becomes "%a\_b%" for Contains.
                value = value.Replace("_", @"\_");
            }

            if (cacheFilterValue.Operator == FilterOperator.Contains || cacheFilterValue.Operator == FilterOperator.DoesNotContain)
            {
                value = "%" + value + "%";
                filterExpressionBuilder.Append("?");
                expression.Parameters.Add(value);
                // The escaped value contains "_" only if the input did, so ESCAPE is added exactly
                // when an escape was inserted.
                if (value.Contains("_"))
                {
                    filterExpressionBuilder.Append(" ESCAPE '\\'");
                }
            }
            else if (cacheFilterValue.Operator == FilterOperator.EndsWith)
            {
                // Only the front is wildcarded, so "abc" becomes "%abc" and matches values that
                // end in abc.
                value = "%" + value;
                filterExpressionBuilder.Append("?");
                expression.Parameters.Add(value);
                if (value.Contains("_"))
                {
                    filterExpressionBuilder.Append(" ESCAPE '\\'");
                }
            }
            else
            {
                // A single value is bound to one "?". The IS NULL and empty forms add no
                // placeholder and no parameter.
                if (cacheFilterValue.Values == null)
                {
                    if (cacheFilterValue.Operator != FilterOperator.IsNull && cacheFilterValue.Operator != FilterOperator.IsNotNull
                        && cacheFilterValue.Operator != FilterOperator.IsEmpty && cacheFilterValue.Operator != FilterOperator.IsNotEmpty)
                    {
                        filterExpressionBuilder.Append("?");
                        expression.Parameters.Add(cacheFilterValue.Value);
                    }
                }
                else
                {
                    // Value takes precedence over Values, so a list with a non-null Value binds
                    // one string parameter only.
                    filterExpressionBuilder.Append(parameter);
                    if (cacheFilterValue.Value != null)
                    {
                        expression.Parameters.Add(cacheFilterValue.Value as string);
                    }
                    else
                    {
                        foreach (var item in cacheFilterValue.Values)
                        {
                            // List items are bound as strings, one per "?" in the placeholder list
                            // built for them.
                            expression.Parameters.Add(Convert.ToString(item));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the SQL alias of a column, or the column name itself when it is a plain identifier.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnMap">Dictionary containing aliases for columns.</param>
        /// <returns>The column expression to use in SQL.</returns>
        private static string ResolveColumnName(string columnName, Dictionary<string, string> columnMap)
        {
            string mapped;
            // Mapped aliases are used as given and not pattern checked, so only names that are not
            // in the map must be plain or dotted identifiers.
            if (columnMap.TryGetValue(columnName, out mapped))
            {
                return mapped;
            }

            // A name outside the pattern, such as one containing spaces, quotes or brackets, is
            // rejected rather than inserted into the SQL.
            if (!ColumnIdentifierPattern.IsMatch(columnName))
            {
                throw new ArgumentException("Invalid column name: " + columnName, "columnName");
            }

            return columnName;
        }

        /// <summary>
        /// Returns the parameter placeholder string to be applied for cache filter descriptors.
        /// </summary>
        /// <param name="cacheFilterValue">The parmeter for which string to make should be passed.</param>
        /// <returns>The parameter string.</returns>
        private static string GetParameterForFilterDescriptors(CacheFilterValue cacheFilterValue)
        {
            string parameters = string.Empty;
            if (cacheFilterValue.Value != null)
            {
                parameters = "?";
            }
            else if (cacheFilterValue.Values != null)
            {
                // Three values give "(?, ?, ?" + ")" + " ", that is "(?, ?, ?) ". The last comma
                // is replaced, leaving a trailing space.
                var builder = new StringBuilder();
                builder.Append("(");

                foreach (var value in cacheFilterValue.Values)
                {
                    builder.Append("?, ");
                }

                parameters = builder.ToString();
                // An empty Values list leaves "(" with no comma; it becomes a subquery with no
                // rows, so IN matches no value and NOT IN every value.
                int charLoc = parameters.LastIndexOf(',');
                parameters = charLoc < 0 ? "(SELECT NULL WHERE 1 = 0) " : parameters.Remove(charLoc, 1).Insert(charLoc, ")");
            }

            return parameters;
        }
    }
}
