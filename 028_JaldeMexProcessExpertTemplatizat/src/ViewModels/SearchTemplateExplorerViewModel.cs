using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents a search view model.
    /// </summary>
    public class SearchTemplateExplorerViewModel : SearchViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the SearchTemplateExplorerViewModel class.
        /// </summary>
        /// <param name="frame">current frame</param>
        public SearchTemplateExplorerViewModel(IViewFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Gets the TemplateExplorerContext object.
        /// </summary>
        public TemplateExplorerContext Context
        {
            get
            {
                return (TemplateExplorerContext)this.Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Send query.
        /// </summary>
        /// <param name="queryValue">Search Query.</param>
        public override void SendQuery(string queryValue)
        {
            IsSearching = true;
            IsSearchComplete = false;
            IsSearchHistoryVisible = false;
            HasResults = false;
            SearchText = queryValue;

            // A blank query clears the results and stops searching without sending a query, and it
            // is not recorded in the history.
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                HasResults = false;
                CollectionResults.Clear();
                IsSearching = false;
                return;
            }

            // A search counts as incremental only when no text is selected from the history list.
            bool isIncrementSearch = true;
            if (!string.IsNullOrWhiteSpace(SelectedTextValue))
            {
                isIncrementSearch = false;
            }

            GetAndUpdateRecentSearchHistory(queryValue, isIncrementSearch, "GlobalTemplateExplorer");
            var tplCtx = (TemplatizationContext)Frame.ContextInfo;
            // queryValue is passed back as the callback's argument so SearchResults can drop
            // responses for a query that has since been replaced.
            tplCtx.Query<IList<NodePath>>(new GetSearchNodes { Target = queryValue, Aggregate = Context.Aggregate as Group }, SearchResults, queryValue);
        }

        private void SearchResults(IList<NodePath> result, params object[] e)
        {
            // A late answer for an older query is ignored, so a slow response cannot overwrite
            // newer results. In that case IsSearching stays as the newer query left it.
            if ((e != null) && e.Any() && !string.Equals((string)e[0], this.SearchText))
            {
                return;
            }

            // Order group and reference results separately.
            var groups = result.Where(i => i.Node is Group).OrderBy(j => j.Path).ThenBy(i => i.Node.Identifier).ToList();
            var references = result.Where(i => i.Node is Reference).OrderBy(i => i.Node.Identifier).ToList();

            // Final result is groups ordered by path and then the references.
            var results = new List<NodePath>();
            results.AddRange(groups);
            results.AddRange(references);

            // HasResults counts every node returned, including ones that are neither Group nor
            // Reference and are not listed.
            HasResults = result.Count > 0;
            CollectionResults.Clear();

            if (OriginalCollection != null)
            {
                OriginalCollection.Clear();
            }

            // Nodes that are neither Reference nor Group are skipped.
            foreach (var item in results)
            {
                Reference reference = item.Node as Reference;
                if (reference != null)
                {
                    this.CollectionResults.Add(new SearchReferenceViewModel(reference, Context, item.Path));
                }

                var group = item.Node as Group;
                if (group != null)
                {
                    this.CollectionResults.Add(new SearchGroupViewModel(group, Context, item.Path));
                }
            }

            IsSearching = false;
            IsSearchComplete = true;
        }

        /// <summary>
        /// Returns the HelpContext used to provide specific help file (maps) and topic id for the specified item. Called each time user requests context-sensitive help over the UI.
        /// </summary>
        /// <param name="item">ContextualHelpData object</param>
        /// <param name="invokeContext">Indicates the source that originated the context sensitive help query.</param>
        /// <returns>HelpContext to be used for the specified item.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.TemplateSearchField");
        }

        /// <summary>
        /// Indicates whether this provider can handle the specified item and returns relevant authoring context data for the specific item.
        /// </summary>
        /// <param name="item">ContextualHelpData object</param>
        /// <param name="invokeContext">Indicates the source that originated the context sensitive help query.</param>
        /// <returns>True if this provider can handle the specified item, otherwise false.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only handles requests with no HelpItem; these all map to the single template search
            // help topic.
            return item.HelpItem == null;
        }
    }
}
