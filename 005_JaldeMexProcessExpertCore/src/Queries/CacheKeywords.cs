/*
 * Text fragments for building query condition strings from AND/OR joins, ORDER BY, ? substitution
 * markers, parentheses and LIKE patterns; most carry their own spaces so they can be concatenated
 * directly.
 */
namespace JaldeMex.ProcessExpert.Core.Queries
{
    public static class CacheKeywords 
    {
        public const string And = " AND ";
        public const string Or = " OR ";

        public const string OrderByDescending = " DESC ";
        public const string OrderBy = " ORDER BY ";
        public const string ConditionSeperator = ", ";

        public const string KeywordSeperator = " ";
        public const string SubstitutionOperator = "?";
        public const string LikeValueHolder = "'";
        /// <summary>
        /// Wrapping a value between these two gives a contains pattern, for example abc becomes
        /// '%abc%'.
        /// </summary>
        public const string ContainsStartOperator = "'%";
        public const string ContainsEndOperator = "%'";

        public const string BeginCondition = "(";
        public const string EndCondition = ")";

        /// <summary>
        /// In a SQL LIKE pattern an underscore matches any single character; replacing it with the
        /// backslash-underscore escape and appending EscapeClause makes it match only a literal
        /// underscore.
        /// </summary>
        public const string Underscore = "_";
        public const string UnderscoreEscape = "\\_";
        public const string EscapeClause = " ESCAPE '\\'";
    }
}
