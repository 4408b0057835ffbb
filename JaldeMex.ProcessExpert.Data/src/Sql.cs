// Statement and Result run the code's own SQL; SqlDialect turns its dialect words into
// PostgreSQL's: '?' parameters, %ID (the key column), %EXACT(x), %INLIST (a member of a list
// column), %STARTSWITH, TOP n, and Reference->Member (the member of the referenced entity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.Data.Serialization;

namespace JaldeMex.ProcessExpert.Data.Sql
{
    /// <summary>
    /// Statement.Execute drives a query: it flushes its context, finds the entity classes the text
    /// names as Schema.Table, runs on the global store only when every one is global, and makes
    /// sure their tables exist. It then hands the text to SqlDialect.Translate, which walks a token
    /// list once, rewrites dialect words and collects the values of '?' into a parameter list.
    /// Arrow subqueries report the tables they read through the thread-static Referenced list,
    /// which Execute sets before translating and clears afterwards, so those tables are created
    /// too. Result walks the returned rows with a forward cursor.
    /// </summary>
    public sealed class Statement : IDisposable
    {
        private readonly Context context;
        /// <summary>
        /// Set by Prepare; Execute refuses to run until it is.
        /// </summary>
        private string text;

        internal Statement(Context context)
        {
            this.context = context;
        }

        public void Prepare(string sql)
        {
            this.text = sql;
        }

        /// <summary>
        /// Runs the prepared SQL with the values of its '?' in order, in the context's transaction.
        /// </summary>
        public Result Execute(params object[] parameters)
        {
            if (this.text == null)
            {
                throw new InvalidOperationException("No statement prepared.");
            }

            // Flushed before anything else, so whatever Flush writes is in place when the query
            // reads.
            this.context.Flush();
            var types = SqlDialect.Tables(this.text);
            // The global store is chosen only when at least one known table is named and every
            // named class is global; a text naming none, or mixing both kinds, runs on the
            // context's database.
            var store = this.context.StoreFor(types.Count > 0 && types.All(Registry.IsGlobal) ? Context.GlobalName : this.context.Database);
            foreach (var type in types)
            {
                store.EnsureTable(Registry.Map(type));
            }

            var values = new List<object>();
            // Referenced is thread-static, so translations on other threads keep their own list;
            // it goes back to null afterwards, so later Translate calls outside Execute record
            // nothing.
            SqlDialect.Referenced = new List<ObjectModel.ClassMap>();
            // Null parameters become an empty array, so every '?' then gets null.
            var sql = SqlDialect.Translate(this.text, parameters ?? new object[0], values, null);
            SqlDialect.Referenced.ForEach(store.EnsureTable);
            SqlDialect.Referenced = null;
            // Translate fills values in '?' order, matching the @p0, @p1, ... names in the text.
            return new Result(store.Run(sql, values.ToArray()));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The rows a statement gave; Next moves to the first, then the following ones.
    /// </summary>
    public sealed class Result : IDisposable
    {
        private readonly QueryResult rows;
        /// <summary>
        /// -1 before the first Next; Get is meaningful only after a Next that returned true.
        /// </summary>
        private int index = -1;

        internal Result(QueryResult rows)
        {
            this.rows = rows;
        }

        public int Count
        {
            get { return this.rows.Rows.Count; }
        }

        public int RowsAffected
        {
            get { return this.rows.Affected; }
        }

        public bool Next()
        {
            // Past the end the index stays at Count, so further Next calls keep returning false;
            // with zero rows the first Next is already false.
            if (this.index + 1 >= this.rows.Rows.Count)
            {
                this.index = this.rows.Rows.Count;
                return false;
            }

            this.index++;
            return true;
        }

        public object Get(int column)
        {
            return this.rows.Rows[this.index][column];
        }

        public T Get<T>(int column)
        {
            return (T)Values.Convert(this.Get(column), typeof(T));
        }

        public T Get<T>(string column)
        {
            // Column names match ignoring case; an unknown name gives -1, which is passed on to
            // Get.
            int i = this.rows.Names.FindIndex(n => string.Equals(n, column, StringComparison.OrdinalIgnoreCase));
            return this.Get<T>(i);
        }

        public void Dispose()
        {
        }
    }
}

namespace JaldeMex.ProcessExpert.Data.Query
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    internal static class SqlDialect
    {
        /// <summary>While set, the tables that translated arrows read (Statement makes them).</summary>
        [ThreadStatic]
        internal static List<ObjectModel.ClassMap> Referenced;

        /// <summary>
        /// Alternatives in order: single-quoted strings with doubled quotes, double-quoted names,
        /// whitespace runs, two-character operators, words with an optional % prefix, numbers, then
        /// any single character. Together the tokens cover the whole input, so unchanged tokens
        /// pass straight through and text inside quotes is never rewritten.
        /// </summary>
        private static readonly Regex TokenPattern = new Regex(
            @"'(?:[^']|'')*'|""[^""]*""|\s+|->|<>|!=|<=|>=|\|\||%?[A-Za-z_][A-Za-z0-9_]*|\d+(?:\.\d+)?|.",
            RegexOptions.Compiled);

        /// <summary>
        /// Words that are quoted in the output when used bare as names; they are lower-cased
        /// because quoted PostgreSQL names are case-sensitive.
        /// </summary>
        private static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "user", "order", "group", "default", "offset", "limit", "table", "column", "check", "primary", "references",
            "unique", "desc", "asc", "window", "analyse", "analyze", "collate", "constraint", "foreign", "grant"
        };

        /// <summary>
        /// The entity classes a SQL text names as Schema.Table.
        /// </summary>
        public static IList<Type> Tables(string sql)
        {
            var result = new List<Type>();
            var tokens = Tokens(sql);
            // Scans for word '.' word triples. Only names the Registry knows count, and each class
            // is listed once, in order of first appearance.
            for (int i = 0; i + 2 < tokens.Count; i++)
            {
                if (IsWord(tokens[i]) && tokens[i + 1] == "." && IsWord(tokens[i + 2]))
                {
                    var type = Registry.GetType(tokens[i] + "." + tokens[i + 2]);
                    if (type != null && !result.Contains(type))
                    {
                        result.Add(type);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The PostgreSQL text of a statement or condition; the values of its '?' go to parameters
        /// as @p0, @p1, ... after those already there.
        /// </summary>
        public static string Translate(string sql, object[] args, List<object> parameters, Type defaultType)
        {
            // Aliases come from the whole text, so an arrow anywhere can resolve a name from any
            // table in it. A default type is filed under the empty alias, for conditions with no
            // table of their own.
            var aliases = Aliases(Tokens(sql));
            if (defaultType != null)
            {
                aliases[string.Empty] = defaultType;
            }

            return Translate(sql, args, parameters, defaultType, aliases, out int used);
        }

        /// <summary>
        /// Returns in used how many arguments its '?' took, so a caller translating an inner piece,
        /// as %EXACT does, continues with the right argument.
        /// </summary>
        private static string Translate(string sql, object[] args, List<object> parameters, Type defaultType, Dictionary<string, Type> aliases, out int used)
        {
            var tokens = Tokens(sql);

            var output = new List<string>();
            var arrowTypes = new Dictionary<int, Type>();
            int argument = 0;
            string limit = null;
            string closeAfterOperand = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                var upper = token.ToUpperInvariant();
                // Each '?' takes the next argument, and missing ones become null. The name counts
                // from parameters.Count, so a list already holding two values gets @p2 next.
                if (token == "?")
                {
                    parameters.Add(ParameterValue(argument < args.Length ? args[argument] : null));
                    argument++;
                    output.Add("@p" + (parameters.Count - 1));
                }
                else if (upper == "%ID")
                {
                    output.Add("id");
                }
                else if (upper == "%EXACT")
                {
                    // %EXACT(x): x compared and shown as it is written, case included.
                    int open = NextNonSpace(tokens, i + 1);
                    int close = Matching(tokens, open);
                    if (open < tokens.Count && tokens[open] == "(" && close > open)
                    {
                        // The inner text is translated on its own, with the arguments not yet used
                        // and the shared parameters and aliases, then cast to text: %EXACT(Name)
                        // becomes (Name)::text. Without a matching pair of parentheses only the
                        // word %EXACT is dropped.
                        var inner = Translate(string.Concat(tokens.Skip(open + 1).Take(close - open - 1)), args.Skip(argument).ToArray(), parameters, defaultType, aliases, out int innerUsed);
                        argument += innerUsed;
                        output.Add("(" + inner + ")::text");
                        i = close;
                    }

                    continue;
                }
                else if (upper == "%SQLUPPER" || upper == "%UPPER")
                {
                    output.Add("upper");
                }
                else if (upper == "%INLIST")
                {
                    // Leaves the closing ')' to follow the next operand: x %INLIST Tags becomes x
                    // = ANY( Tags).
                    output.Add("= ANY(");
                    closeAfterOperand = ")";
                    continue;
                }
                else if (upper == "%STARTSWITH")
                {
                    output.Add("LIKE");
                    // x %STARTSWITH ? becomes x LIKE @p0 || '%', with the wildcard added after the
                    // operand.
                    closeAfterOperand = " || '%'";
                    continue;
                }
                else if (upper == "TOP" && PreviousWord(tokens, i, out var previous) && (previous == "SELECT" || previous == "DISTINCT"))
                {
                    int next = NextNonSpace(tokens, i + 1);
                    if (next < tokens.Count)
                    {
                        limit = tokens[next];
                        i = next;
                    }

                    continue;
                }
                else if (token == "->")
                {
                    output.Add(Arrow(output, tokens, ref i, aliases));
                }
                else if (IsWord(token) && Reserved.Contains(token) && !IsQualifier(tokens, i) && !FollowedByBy(tokens, i))
                {
                    output.Add("\"" + token.ToLowerInvariant() + "\"");
                }
                else
                {
                    output.Add(token);
                }

                // The pending closer goes after the next token that is not whitespace and not part
                // of a dotted name, so a qualified operand such as t.Tags is closed after Tags.
                if (closeAfterOperand != null && !string.IsNullOrWhiteSpace(token) && token != "." && !(i + 1 < tokens.Count && tokens[i + 1] == "."))
                {
                    output.Add(closeAfterOperand);
                    closeAfterOperand = null;
                }
            }

            var result = string.Concat(output);
            if (limit != null)
            {
                // Only one LIMIT is added; a later TOP overrides an earlier one.
                result = result.TrimEnd().TrimEnd(';') + " LIMIT " + limit;
            }

            used = argument;
            return result;
        }

        private static int Matching(List<string> tokens, int open)
        {
            // Returns the index of the ')' that brings the depth back to zero, counting from open,
            // or -1 if none does. Parentheses inside quoted strings are part of single tokens and
            // are not counted.
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i] == "(")
                {
                    depth++;
                }
                else if (tokens[i] == ")" && --depth == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        private static object ParameterValue(object value)
        {
            // An enumerable other than a string or byte array is sent as an array of long, for use
            // with = ANY. Each element goes through Values.Parameter first, and one that cannot be
            // converted makes Convert.ToInt64 throw.
            if (value is IEnumerable && !(value is string) && !(value is byte[]))
            {
                return ((IEnumerable)value).Cast<object>().Select(v => Convert.ToInt64(Values.Parameter(v), CultureInfo.InvariantCulture)).ToArray();
            }

            return Values.Parameter(value);
        }

        /// <summary>
        /// Replaces "Left->Member" by a subquery reading Member of the entity Left refers to.
        /// </summary>
        private static string Arrow(List<string> output, List<string> tokens, ref int i, Dictionary<string, Type> aliases)
        {
            // The left operand: a word, maybe qualified by an alias, or an earlier arrow's subquery.
            string left = output[output.Count - 1];
            // The left side has already been written to output, so it is taken back, along with an
            // alias qualifier. Example: t.Owner->Name takes back Owner, '.' and t, and uses
            // t.Owner as the left side.
            output.RemoveAt(output.Count - 1);
            string alias = string.Empty;
            Type leftType = null;
            if (left.StartsWith("(SELECT", StringComparison.Ordinal))
            {
                // A chained arrow: the earlier subquery carries its target class in a trailing
                // comment, which ArrowTarget reads back.
                leftType = ArrowTarget(left);
            }
            else if (output.Count >= 2 && output[output.Count - 1] == ".")
            {
                alias = output[output.Count - 2];
                output.RemoveRange(output.Count - 2, 2);
                left = alias + "." + left;
            }

            int next = NextNonSpace(tokens, i + 1);
            // The member is the next non-space token, used as it is written.
            string member = tokens[next];
            i = next;
            if (leftType == null)
            {
                // For a plain column, the class is the declared Target of the column with that
                // name in the aliased classes.
                var name = left.Contains(".") ? left.Substring(left.IndexOf('.') + 1) : left;
                leftType = TargetOf(name, alias, aliases);
            }

            if (leftType == null)
            {
                throw new Exceptions.DataLayerException("Cannot resolve the reference " + left + "->" + member);
            }

            // A target that is not an Entity class, an interface for example, is read from the
            // Entity table.
            var map = Registry.Map(typeof(Entity).IsAssignableFrom(leftType) && leftType.IsClass ? leftType : typeof(Entity));
            var column = map.Find(member);
            if (column == null && !member.StartsWith("%", StringComparison.Ordinal))
            {
                // A member of a subclass: read it from the first subclass table that has it.
                var subclass = Subclasses(leftType).FirstOrDefault(t => Registry.Map(t).Find(member) != null);
                if (subclass != null)
                {
                    map = Registry.Map(subclass);
                    column = map.Find(member);
                }
            }

            // A %-word such as %ID reads the id column; a member with no mapped column is quoted
            // lower-cased.
            var sqlMember = member.StartsWith("%", StringComparison.Ordinal) ? "id" : "\"" + (column == null ? member.ToLowerInvariant() : column.SqlName) + "\"";
            var target = column != null && column.Target != null ? column.Target : null;
            Referenced?.Add(map);
            // Example form: (SELECT r_."name" FROM <table> r_ WHERE r_.id = t.Owner), where the
            // quoted name and the table come from the map.
            var sub = "(SELECT r_." + sqlMember + " FROM " + map.QualifiedName + " r_ WHERE r_.id = " + left + ")";
            if (target != null)
            {
                // When the member is itself a reference, its target's assembly-qualified name goes
                // into a comment just before the closing ')', which lets a->b->c chain.
                sub = sub.Insert(sub.Length - 1, " /*" + target.AssemblyQualifiedName + "*/");
            }

            return sub;
        }

        private static IEnumerable<Type> Subclasses(Type type)
        {
            // Scans every non-dynamic loaded assembly; one whose types cannot all be loaded gives
            // those that did load. The query is lazy, so each use scans again.
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => t.IsClass && t != type && type.IsAssignableFrom(t) && typeof(Entity).IsAssignableFrom(t));
        }

        private static Type ArrowTarget(string subquery)
        {
            // The comment must end the subquery, just before its ')'. Type.GetType with false
            // returns null rather than throwing for an unknown name.
            var match = Regex.Match(subquery, @"/\*(.*)\*/\)$");
            return match.Success ? Type.GetType(match.Groups[1].Value, false) : null;
        }

        private static Type TargetOf(string columnName, string alias, Dictionary<string, Type> aliases)
        {
            IEnumerable<Type> candidates;
            Type aliased;
            // With a known alias, only that class is searched. Otherwise every class in the text
            // is tried, and the first met that has a reference column of that name wins.
            if (alias.Length > 0 && aliases.TryGetValue(alias, out aliased))
            {
                candidates = new[] { aliased };
            }
            else
            {
                candidates = aliases.Values.Distinct();
            }

            foreach (var type in candidates)
            {
                var column = Registry.Map(type).Find(columnName);
                if (column != null && column.Target != null)
                {
                    return column.Target;
                }
            }

            return null;
        }

        /// <summary>
        /// The classes of the tables named in FROM clauses, by alias and by their own name.
        /// </summary>
        private static Dictionary<string, Type> Aliases(List<string> tokens)
        {
            // Ignores case. A class is filed under its table name and, when one follows, under its
            // alias, with or without AS; a later table with the same name or alias replaces the
            // earlier entry. Example: s.Task AS t JOIN s.User u files Task and t, then User and u,
            // when both are known classes.
            var result = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i + 2 < tokens.Count; i++)
            {
                if (IsWord(tokens[i]) && tokens[i + 1] == "." && IsWord(tokens[i + 2]))
                {
                    var type = Registry.GetType(tokens[i] + "." + tokens[i + 2]);
                    if (type == null)
                    {
                        continue;
                    }

                    result[tokens[i + 2]] = type;
                    int next = NextNonSpace(tokens, i + 3);
                    if (next < tokens.Count && tokens[next].Equals("AS", StringComparison.OrdinalIgnoreCase))
                    {
                        next = NextNonSpace(tokens, next + 1);
                    }

                    // A keyword right after the table, such as WHERE, JOIN or ON, is not an alias.
                    if (next < tokens.Count && IsWord(tokens[next]) && !IsKeyword(tokens[next]))
                    {
                        result[tokens[next]] = type;
                    }
                }
            }

            return result;
        }

        private static bool IsKeyword(string word)
        {
            switch (word.ToUpperInvariant())
            {
                case "WHERE":
                case "JOIN":
                case "INNER":
                case "LEFT":
                case "RIGHT":
                case "ON":
                case "GROUP":
                case "ORDER":
                case "SET":
                case "UNION":
                case "LIMIT":
                case "AND":
                case "OR":
                    return true;
                default:
                    return false;
            }
        }

        private static List<string> Tokens(string sql)
        {
            return TokenPattern.Matches(sql).Cast<Match>().Select(m => m.Value).ToList();
        }

        private static bool IsWord(string token)
        {
            // Needs a letter or underscore first, so %-words, numbers, quoted names and
            // punctuation are not words.
            return token.Length > 0 && (char.IsLetter(token[0]) || token[0] == '_');
        }

        private static bool IsQualifier(List<string> tokens, int i)
        {
            // True for a word on either side of a dot.
            return (i + 1 < tokens.Count && tokens[i + 1] == ".") || (i > 0 && tokens[i - 1] == ".");
        }

        private static bool FollowedByBy(List<string> tokens, int i)
        {
            int next = NextNonSpace(tokens, i + 1);
            return next < tokens.Count && tokens[next].Equals("BY", StringComparison.OrdinalIgnoreCase);
        }

        private static bool PreviousWord(List<string> tokens, int i, out string word)
        {
            // Skips whitespace backward; the token it finds need not be a word.
            int j = i - 1;
            while (j >= 0 && string.IsNullOrWhiteSpace(tokens[j]))
            {
                j--;
            }

            word = j >= 0 ? tokens[j].ToUpperInvariant() : null;
            return word != null;
        }

        private static int NextNonSpace(List<string> tokens, int i)
        {
            // Returns tokens.Count when only whitespace is left, so callers check that bound.
            while (i < tokens.Count && string.IsNullOrWhiteSpace(tokens[i]))
            {
                i++;
            }

            return i;
        }
    }
}
