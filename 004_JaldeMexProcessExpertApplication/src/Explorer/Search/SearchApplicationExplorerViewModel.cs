/*
 * Searches application folders and instances by text and limits the results to the folder open in
 * the explorer. SendQuery resets the result state, updates the recent-search history and queues
 * Find on the thread pool. Find runs the domain query, and its continuation hands the results to
 * SearchResults through DispatchHelper. SearchText, set by SendQuery, is the shared state that
 * lets SearchResults drop replies to superseded queries. SearchResults filters, sorts and wraps
 * each match in a folder or instance item view model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities.WPF;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search
{
    /// <summary>
    ///  view model for search application explorer
    /// </summary>
    public class SearchApplicationExplorerViewModel : ApplicationSearchViewModel, IContextualHelpProvider
    {
        #region Public Methods

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public ApplicationExplorerContext Context
        {
            get
            {
                // The cast throws InvalidCastException if the frame's ContextInfo is of any other
                // type.
                return (ApplicationExplorerContext)Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Initializes a new instance of the SearchApplicationExplorerViewModel class.
        /// </summary>
        /// <param name="frame"></param>
        public SearchApplicationExplorerViewModel(IViewFrame frame)
            : base(frame)
        {
            // The placeholder text is two resource strings joined by a single space.
            SearchBoxText = string.Format(CultureInfo.CurrentCulture, "{0} {1}",
                TextResources.ActionSearch,
                ApplicationTextResources.ApplicationInstances);
        }

        /// <summary>
        /// Searches the entered value
        /// </summary>
        /// <param name="queryValue"></param>
        public override void SendQuery(string queryValue)
        {
            // The old state is cleared before the query is checked, so even a blank query empties
            // the previous results.
            IsSearching = true;
            IsSearchComplete = false;
            IsSearchHistoryVisible = false;
            CollectionResults.Clear();
            HasResults = false;
            SearchText = queryValue;

            // A blank query stops here, before any history update or background search, and
            // IsSearchComplete stays false.
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                IsSearching = false;
                return;
            }

            // When SelectedTextValue is non-blank, matching history entries are not shown, but the
            // query is still saved to history.
            var showHistory = true;
            if (!string.IsNullOrWhiteSpace(SelectedTextValue))
            {
                showHistory = false;
            }

            // This runs after the blank check, so the queryValue[0] read inside the method always
            // has at least one character.
            GetAndUpdateRecentSearchHistory(queryValue, showHistory);
            // Find runs on a thread-pool thread and receives the query string as its state object.
            ThreadPool.QueueUserWorkItem(Find, queryValue);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Find entered string
        /// </summary>
        private void Find(object e)
        {
            string queryValue = e.ToString();

            var service = Frame.DomainObjectService;
            var q = new Application.Queries.GetApplicationSearchNodes() { Target = queryValue };

            // Every outcome is sent through DispatchHelper before SearchResults touches the bound
            // collections.
            service.ExecuteQuery(q).ProceedWith(result =>
            {
                // Results of any other type complete the search with no results.
                var commandResult = result as ResultObject<IList<ApplicationNodePath>>;
                if (commandResult != null)
                {
                    DispatchHelper.DispatcherQueueBackground(() => SearchResults(commandResult.Result, queryValue));
                }
                else
                {
                    DispatchHelper.DispatcherQueueBackground(() => SearchResults(new List<ApplicationNodePath>(), queryValue));
                }
            });
        }

        private void SearchResults(IList<ApplicationNodePath> result, string queryValue)
        {
            // Drops stale replies using an ordinal comparison. For example, if "ab" and then "abc"
            // were sent, the reply for "ab" arrives while SearchText is "abc" and is ignored.
            if (!string.Equals(queryValue, SearchText)) return;

            var root = (ApplicationFolder)Context.Editor.FrameContentRoot;
            // Only a search started from a folder other than the root is limited to that folder's
            // subtree.
            var isSearchedInFolder = !(root is ApplicationRoot);
            string rootPath = null;
            if (isSearchedInFolder)
            {
                // For example, "Root\Sales" in database "Prod" becomes the prefix "Prod\Sales\".
                rootPath = root.GetFullPathSeparatedByBackslash();
                // Builds a prefix with the database name in place of the leading "Root" and a trailing
                // backslash. The trailing backslash stops folder "A" from matching sibling "AB".
                rootPath = (rootPath.StartsWith("Root", StringComparison.Ordinal) ? root.Database + rootPath.Substring("Root".Length) : rootPath) + "\\";
            }

            // Folders are sorted by path and then by identifier. Instances are sorted by
            // identifier only. All folders are added before any instance.
            var res1 = result.Where(applicationFolder => applicationFolder.FolderNode != null)
                           .OrderBy(applicationNodePath => applicationNodePath.Path).ThenBy(
                               applicationFolder => applicationFolder.FolderNode.Identifier);
            var res2 = result.Where(applicationInstance => applicationInstance.InstanceNode != null)
                           .OrderBy(applicationInstance => applicationInstance.InstanceNode.Identifier);

            List<ApplicationNodePath> searchResult = new List<ApplicationNodePath>();

            if (isSearchedInFolder)
            {
                // Appending a backslash lets the searched folder itself match: "Prod\Sales"
                // becomes "Prod\Sales\", which starts with the prefix. The comparison is
                // culture-sensitive and case-sensitive.
                searchResult.AddRange(res1.Where(node => (node.Path.Insert(node.Path.Length, "\\")).StartsWith(rootPath, StringComparison.CurrentCulture)));
                searchResult.AddRange(res2.Where(node => (node.Path.Insert(node.Path.Length, "\\")).StartsWith(rootPath, StringComparison.CurrentCulture)));
            }
            else
            {
                // A search from the root keeps every returned node.
                searchResult.AddRange(res1);
                searchResult.AddRange(res2);
                
            }

            // IsSearchComplete is kept false while the collection is rebuilt, and set to true only
            // after HasResults and IsSearching are updated.
            IsSearchComplete = false;
            CollectionResults.Clear();
            // OriginalCollection may be null, so it is cleared only when present.
            OriginalCollection?.Clear();
            searchResult.ForEach(delegate(ApplicationNodePath nodepath)
            {
                var node = nodepath.FolderNode;
                // The root node itself is never listed as a result, even if the query returns it.
                if (node != null && !(node is ApplicationRoot))
                {
                    CollectionResults.Add(new SearchApplicationFolderViewModel(node, Context, nodepath.Path));
                }
                var instance = nodepath.InstanceNode;
                if (instance != null)
                {
                    var item = new SearchApplicationInstanceViewModel(instance, Context, nodepath.Path);
                    CollectionResults.Add(item);
                }
            });
            HasResults = CollectionResults.Count > 0;
            IsSearching = false;
            IsSearchComplete = true;
        }

        private void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory)
        {
            // The history list stays hidden unless matching stored entries are found below.
            IsSearchHistoryVisible = false;

            // History is stored under a key made from the uppercased first character, so "apple"
            // uses "A". Leading whitespace is not trimmed, so "  ab" uses the key " ".
            string valuesInitialLetterWithoutSpaces =
                queryValue[0].ToString().ToUpperInvariant();
            var allValues = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.SearchHistory,
                "ApplicationCanvas", valuesInitialLetterWithoutSpaces);

            List<string> allValuesNew = null;
            // Holds just the query when storage is empty or history display is suppressed.
            SearchHistoryResults = new List<string> { queryValue };

            if (!string.IsNullOrWhiteSpace(allValues))
            {
                // The stored history for a key is a single comma-separated string.
                allValuesNew = allValues.Split(',').ToList();
                if (showHistory)
                {
                    var results = allValuesNew.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    // Keeps the last three prefix matches in stored order: with 5 matches, the
                    // first 2 are removed. The remaining three are then reversed, so the last
                    // stored match is listed first.
                    if (results.Count > 3)
                    {
                        var removeCount = results.Count - 3;
                        results.RemoveRange(0, removeCount);
                    }
                    SearchHistoryResults = results.AsEnumerable().Reverse();

                    if (SearchHistoryResults != null && SearchHistoryResults.Any())
                    {
                        // Stays hidden when the only match is the query itself ignoring case, for
                        // example typing "abc" when history holds only "ABC".
                        if (!(SearchHistoryResults.Count() == 1 && string.Equals(queryValue, SearchHistoryResults.First(), StringComparison.CurrentCultureIgnoreCase)))
                        {
                            IsSearchHistoryVisible = true;
                        }
                    }

                }
            }
            // The query is saved whether or not history is shown. allValuesNew is null when the
            // key had no stored values.
            SearchHelper.SaveSearchTextToHistoryStorage(queryValue, allValuesNew, "ApplicationCanvas");
        }
        #endregion Private Methods

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always returns this fixed help key, and CanHandle accepts any item.
            return new HelpContext("AE.CanvasSearch", false, "");
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
