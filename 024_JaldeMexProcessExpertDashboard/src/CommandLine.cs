using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JaldeMex.ProcessExpert.Dashboard
{
    static class CommandLine
    {
        /// <summary>
        /// Split a command line on white spaces if not inside quotes.
        /// </summary>
        /// <param name="value">Command Line.</param>
        /// <param name="delimiter">Separator character</param>
        /// <param name="withEmptyParameters">Add an empty parameter if->true -> param1=`` and param2=`` for a command line="param1" "param2" , false -> 2 parameters</param>
        /// <returns>List of parameters</returns>
        public static List<string> Split(string value, Char delimiter, Boolean withEmptyParameters)
        {
            var tokens = new List<string>();
            bool insideQuotes = false;
            StringBuilder part = new StringBuilder();

            foreach (char current in value)
            {
                // Quote characters only toggle quoting and never reach a token; after an unmatched
                // quote, delimiters are ignored for the rest of the line.
                if (current == '"')
                {
                    insideQuotes = !insideQuotes;
                    continue;
                }

                if (delimiter.Equals(current) && !insideQuotes)
                {
                    string tmpPart = part.ToString().Trim();
                    // Blank pieces are dropped, so repeated delimiters yield no empty tokens.
                    if (!string.IsNullOrEmpty(tmpPart))
                        tokens.Add(tmpPart);
                    part = new StringBuilder();
                    continue;
                }

                part.Append(current);
            }
            string endPart = part.ToString().Trim();
            if (!string.IsNullOrEmpty(endPart))
                tokens.Add(endPart);
            // This checks for a literal trailing space, whatever the delimiter. For example, "a b
            // " split on ' ' gives "a", "b" and "".
            if (withEmptyParameters && value.EndsWith(" ", StringComparison.Ordinal))
                tokens.Add(string.Empty);
            return tokens;
        }
    }
}
