/*
 * Builds a container name from a saved '|'-separated expression in three stages. ResolveTokens
 * replaces each piece's token type name with a value from the instance. ResolveConditions then
 * blanks pieces whose E, N, A or V marker fails against the neighbouring pieces.
 * RemoveTokenSeperator keeps only the text inside braces. Piece i of SavedExpression is paired
 * with Tokens[i] of the preference. The remaining public methods load target facets, lock their
 * instances and set a TransactionRecord's completion flags.
 */
namespace JaldeMex.ProcessExpert.Project.Helper
{
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Systems;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class CalculateContainerNameHelper
    {
        #region Public

        /// <summary>
        /// Conditions run after token resolution because they test which pieces resolved to empty.
        /// Separators are removed last because ResolveConditions splits on '|'.
        /// </summary>
        public static string CalculateContainerName(ContainerNamePreference selectedContainerNamePreference,
                                                    Instance instance, ApplicationRoot applicationRoot)
        {
            var expression = ResolveTokens(selectedContainerNamePreference, instance, applicationRoot);
            expression = ResolveConditions(expression, arg => new Regex("^" + arg), 1);
            return RemoveTokenSeperator(expression);
        }

        /// <summary>
        /// Runs twice, through recursion. Cycle 1 uses '^'-anchored patterns, so markers are
        /// leading letters checked against pieces to their left. The list is then reversed, and
        /// cycle 2 uses '$'-anchored patterns, so trailing markers are checked against pieces to
        /// their right. Pieces are cleared in place, so a piece blanked earlier in a pass counts as
        /// empty later in that pass.
        /// </summary>
        public static string ResolveConditions(string expression, Func<string, Regex> calculateRegex, int cycle)
        {
            var tokens = expression.Split(new[]
            {
                '|'
            }).ToList();
            for (var i = 0; i < tokens.Count; i++)
            {
                // E keeps a piece only if its neighbour is non-empty. For example, with pieces
                // {a}, empty, E{b}, the piece E{b} is cleared. The first piece has no neighbour
                // and is never cleared.
                if (calculateRegex("E").IsMatch(tokens[i]))
                {
                    if ((i != 0) && (tokens[i - 1] == string.Empty))
                    {
                        tokens[i] = string.Empty;
                    }
                }

                else if (calculateRegex("N").IsMatch(tokens[i]))
                {
                    // N is the opposite of E. With pieces {a}, N{b}, the piece N{b} is cleared,
                    // while after an empty piece it stays.
                    if ((i != 0) && (tokens[i - 1] != string.Empty))
                    {
                        tokens[i] = string.Empty;
                    }
                }

                else if (calculateRegex("A").IsMatch(tokens[i]))
                {
                    // A looks at every earlier piece, not just the neighbour. It is cleared only
                    // when all of them are empty.
                    if (i != 0)
                    {
                        var sublist = new List<string>();
                        for (var j = 0; j < i; j++)
                        {
                            sublist.Add(tokens[j]);
                        }

                        if (sublist.All(t => t == string.Empty))
                        {
                            tokens[i] = string.Empty;
                        }
                    }
                }
                else if (calculateRegex("V").IsMatch(tokens[i]))
                {
                    // V is the counterpart of A. It is cleared when every earlier piece is
                    // non-empty, so it survives only if some earlier piece is empty.
                    if (i != 0)
                    {
                        var sublist = new List<string>();
                        for (var j = 0; j < i; j++)
                        {
                            sublist.Add(tokens[j]);
                        }

                        if (sublist.All(t => t != string.Empty))
                        {
                            tokens[i] = string.Empty;
                        }
                    }
                }
            }

            // Reversing makes cycle 2 walk from the end. The second reversal, in cycle 2, restores
            // the original order before returning.
            tokens.Reverse(0, tokens.Count);
            expression = string.Join("|", tokens.ToList());
            return cycle == 2 ? expression : ResolveConditions(expression, arg => new Regex(arg + "$"), cycle + 1);
        }

        /// <summary>
        /// Removes separators and spaces, then keeps and concatenates only the brace groups. Marker
        /// letters and any text outside braces disappear. Example: 'E{ab}|{c d}N' becomes
        /// 'E{ab}{cd}N' and then 'abcd'. Null or empty input gives an empty string.
        /// </summary>
        public static string RemoveTokenSeperator(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            value = value.Replace("|", string.Empty);
            value = value.Replace(" ", "");
            var sb = new StringBuilder();
            // A brace group that holds a character other than a letter, digit or underscore, such
            // as '-', does not match and is dropped whole.
            Regex regex = new Regex(@"{\w*}");
            var matchList = regex.Matches(value);
            foreach (var match in matchList)
            {
                sb.Append(match);
            }

            return sb.ToString().Replace("{", "").Replace("}", "");
        }

        #endregion

        #region Private

        /// <summary>
        /// Each piece is resolved by the first token type name it contains, tested in this order:
        /// FreeText, AliasHierarchy, FolderHierarchy, Instanceid, Templateid. Pieces containing
        /// none of these names pass through unchanged.
        /// </summary>
        private static string ResolveTokens(ContainerNamePreference expression, Instance instance, ApplicationRoot applicationRoot)
        {
            var expressionTokens = expression.SavedExpression.Split(new[]
            {
                '|'
            });
            for (var i = 0; i < expressionTokens.Length; i++)
            {
                if (expressionTokens[i].Contains(TokenType.FreeText.ToString()))
                {
                    expressionTokens[i] = expressionTokens[i].Replace(TokenType.FreeText.ToString(),
                                                                      expression.Tokens[i].TokenValue);
                }
                else if (expressionTokens[i].Contains(TokenType.AliasHierarchy.ToString()))
                {
                    var alias = CalculateAlias(i, instance, expression);
                    // An empty alias clears the whole piece, braces and markers included, so
                    // ResolveConditions sees it as empty.
                    expressionTokens[i] = alias == string.Empty
                                              ? string.Empty
                                              : expressionTokens[i].Replace(TokenType.AliasHierarchy.ToString(), alias);
                }
                else if (expressionTokens[i].Contains(TokenType.FolderHierarchy.ToString()))
                {
                    // Unlike an empty alias, an empty folder hierarchy removes only the token
                    // name. The rest of the piece stays and counts as non-empty in
                    // ResolveConditions.
                    var folderHierarchy = CalculateFolderHierarchy(i, instance, expression, applicationRoot);
                    expressionTokens[i] = expressionTokens[i].Replace(TokenType.FolderHierarchy.ToString(),
                                                                      folderHierarchy);
                }
                else if (expressionTokens[i].Contains(TokenType.Instanceid.ToString()))
                {
                    var instanceId = instance.Identifier;
                    expressionTokens[i] = expressionTokens[i].Replace(TokenType.Instanceid.ToString(), instanceId);
                }
                else if (expressionTokens[i].Contains(TokenType.Templateid.ToString()))
                {
                    // If '$' stayed in the identifier, its brace group would fail to match {\w*}
                    // in RemoveTokenSeperator, and the identifier would be lost.
                    var templateId = instance.TemplateIdentifier.Replace("$", string.Empty);
                    expressionTokens[i] = expressionTokens[i].Replace(TokenType.Templateid.ToString(), templateId);
                }
            }

            return string.Join("|", expressionTokens);
        }

        /// <summary>
        /// Joins the aliases of the selected folders with no separator. A null slice gives an empty
        /// string.
        /// </summary>
        private static string CalculateAlias(int index, Instance instance, ContainerNamePreference containerNamePreference)
        {
            var filteredFolders = GetFilteredFolders(index, instance, containerNamePreference);
            if (filteredFolders == null)
            {
                return string.Empty;
            }

            var aliasBuilder = new StringBuilder();

            foreach (var folder in filteredFolders)
            {
                aliasBuilder.Append(folder.Alias);
            }

            return aliasBuilder.ToString();
        }

        /// <summary>
        /// Both StartIndex and EndIndex count from the end of the hierarchy, and the slice comes
        /// back in hierarchy order. Example with [a, b, c, d]: StartIndex 1 and EndIndex "2" take
        /// reversed positions 1..2, which are [c, b], returned as [b, c]. StartIndex 0 and EndIndex
        /// "N" return all four folders.
        /// </summary>
        private static List<Folder> GetFilteredFolders(int index, Instance instance, ContainerNamePreference containerNamePreference)
        {
            var token = containerNamePreference.Tokens[index];
            var startIndex = token.StartIndex;
            var currentFolderList = instance.FolderHierarchy;
            int endValue;
            // Any EndIndex that is neither a number nor "N" leaves endValue at 0. That selects
            // only the last folder when StartIndex is 0, and returns null otherwise.
            if (!int.TryParse(token.EndIndex, out endValue) && token.EndIndex == "N")
            {
                endValue = currentFolderList.Count - 1;
            }

            if (endValue >= currentFolderList.Count)
            {
                endValue = currentFolderList.Count - 1;
            }

            var reverseFolderList = currentFolderList.Reverse().ToList();
            if (startIndex == endValue)
            {
                return new List<Folder>
                {
                    reverseFolderList[startIndex]
                };
            }

            if (startIndex > endValue)
            {
                return null;
            }

            if (startIndex >= currentFolderList.Count - 1)
            {
                return null;
            }

            var sublist = new List<Folder>();
            // An index outside the list, such as a negative StartIndex, is turned into null
            // instead of an exception.
            try
            {
                for (var i = startIndex; i <= endValue; i++)
                {
                    sublist.Add(reverseFolderList[i]);
                }

                sublist.Reverse();
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }

            return sublist;
        }

        /// <summary>
        /// Concatenates the identifiers of the selected folders. An instance whose parent is the
        /// application root instead gets the identifier of the PeSystem whose Namespace equals the
        /// parent's Database. If no PeSystem matches, First throws.
        /// </summary>
        private static string CalculateFolderHierarchy(int index, Instance instance,
                                                       ContainerNamePreference containerNamePreference, ApplicationRoot applicationRoot)
        {
            if (instance.Parent == applicationRoot)
            {
                // Get the platform name
                var pe = PeSystem.All.First(x => x.Namespace == instance.Parent.Database);
                return pe.Identifier;
            }

            var filteredFolders = GetFilteredFolders(index, instance, containerNamePreference);
            if (filteredFolders == null)
            {
                return string.Empty;
            }

            var folderHierarchyBuilder = new StringBuilder();
            // In a slice of several folders that contains the application root anywhere, the
            // element at position 0 is the one dropped.
            if (filteredFolders.Count > 1 && filteredFolders.Any(i => i == applicationRoot))
            {
                filteredFolders.RemoveAt(0);
            }

            if (filteredFolders.Count == 1 && filteredFolders.FirstOrDefault() == applicationRoot)
            {
                return string.Empty;
            }

            foreach (var folder in filteredFolders)
            {
                folderHierarchyBuilder.Append(folder.Identifier);
            }

            return folderHierarchyBuilder.ToString();
        }

        /// <summary>
        /// Fills both lists in place. Each found facet is appended, and its instance is added once.
        /// Missing facets are skipped, and a repeated key appends a facet again.
        /// </summary>
        public static void GetTargetFacets(ContainerInformation containerInformation,
                                           List<Instance> instanceList, List<InstanceFacet> targetFacets)
        {
            foreach (var targetFacetKey in containerInformation.TargetFacetKeys)
            {
                InstanceFacet targetFacet;
                try
                {
                    targetFacet = SvcExecutionContext.Current.DataProvider.Open<InstanceFacet>(targetFacetKey);
                }
                catch (EntityNotFoundException)
                {
                    targetFacet = null;
                }

                if (targetFacet == null)
                {
                    continue;
                }

                if (!instanceList.Contains(targetFacet.Instance))
                {
                    instanceList.Add(targetFacet.Instance);
                }

                targetFacets.Add(targetFacet);
            }
        }

        /// <summary>
        /// A missing facet returns null and leaves instanceList unchanged.
        /// </summary>
        public static InstanceFacet GetTargetFacet(List<Instance> instanceList, long facetKey)
        {
            InstanceFacet targetFacet;
            try
            {
                targetFacet = SvcExecutionContext.Current.DataProvider.Open<InstanceFacet>(facetKey);
            }
            catch (EntityNotFoundException)
            {
                targetFacet = null; 
            }

            if (targetFacet != null && !instanceList.Contains(targetFacet.Instance))
            {
                instanceList.Add(targetFacet.Instance);
            }

            return targetFacet;
        }

        /// <summary>
        /// The first ConcurrentUsageException marks the record incomplete without warnings and is
        /// rethrown. Instances later in the list are not locked.
        /// </summary>
        public static void ApplyLockInstance(TransactionRecord record, List<Instance> instanceList)
        {
            foreach (var instance in instanceList)
            {
                try
                {
                    instance.LockForViewingWithinTransactionScope(instance.Identifier, "Assignment");
                }
                catch (ConcurrentUsageException)
                {
                    record.Complete = false;
                    record.CompleteWithWarnings = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Skipped and assigned gives complete with warnings. Skipped only gives incomplete.
        /// Assigned only gives complete without warnings. Neither gives complete. In the last two
        /// of these cases, only the flags set there change.
        /// </summary>
        public static void FillTransactionRecordDetails(Project project, TransactionRecord record)
        {
            if (project.SkippedAssignment && project.AssignedInstance)
            {
                record.CompleteWithWarnings = true;
                record.Complete = true;
            }
            else if (project.SkippedAssignment)
            {
                record.Complete = false;
            }
            else if (project.AssignedInstance)
            {
                record.CompleteWithWarnings = false;
                record.Complete = true;
            }
            else
            {
                record.Complete = true;
            }
        }

        #endregion
    }
}
