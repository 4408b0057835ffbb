namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Threading;
    using ProcessExpert.ClientEssentials.UIFramework;
    using Context;
    using Resources.Base;
    using ProcessExpert.Utilities.WPF;
    using System.Linq;
    
    /// <summary>
    /// Represents a view model for searching results.
    /// </summary>
    public class SearchTemplateEditorViewModel : SearchViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public BaseTemplateEditorContext Context 
        {
            get { return (BaseTemplateEditorContext)this.Frame.ContextInfo; } 
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTemplateEditorViewModel" /> class.
        /// </summary>
        /// <param name="frame">The view frame.</param>
        public SearchTemplateEditorViewModel(IViewFrame frame)
            : base(frame)
        {
            this.EmptyText = Strings.LxSearch;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// If the query was not empty, will seek the corresponding results.
        /// </summary>
        /// <param name="queryValue">The query value.</param>
        public override void SendQuery(string queryValue)
        {
            this.IsSearching = true;
            this.IsSearchComplete = false;
            this.IsSearchHistoryVisible = false;
            this.SearchText = queryValue;
            this.HasResults = false;

            // A blank query clears the results and ends the search without queuing any background
            // work.
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                this.HasResults = false;
                this.CollectionResults.Clear();
                this.IsSearching = false;
                return;
            }

            bool isQueryBecauseClickOnIcon = true;

            // Any selected text marks the query as typed or picked rather than triggered by the
            // icon; the history update receives that flag.
            if (!string.IsNullOrWhiteSpace(this.SelectedTextValue))
            {
                isQueryBecauseClickOnIcon = false;
            }

            // added for search history
            this.GetAndUpdateRecentSearchHistory(queryValue, isQueryBecauseClickOnIcon, "GlobalTemplateInterface");

            // Matching runs on a pool thread. Results are posted back to the dispatcher in Find.
            ThreadPool.QueueUserWorkItem(this.Find, queryValue);
        }

        /// <summary>
        /// Finds the graph objects whose identifier contains the pattern.
        /// </summary>
        /// <param name="e">The pattern.</param>
        private void Find(object e)
        {
            // Matching is case-insensitive and uses the last segment of the full identifier only.
            // For example, "ab" matches "X\Tab" but not "Ab\Y".
            string pattern = e.ToString().ToUpperInvariant();
            var items = this.Context.Graph.Factories.GetEntitiesViewModel();
            var filtered = items.Where(i => Helper.GetFullIdentifier(i.Model,i as ProcessExpert.Core.ObjectContracts.IIdentifiable, this.Context).Split('\\').Last().ToUpperInvariant().Contains(pattern));
            // ToList runs the filter on the background thread before dispatching, so the UI thread
            // only builds view models.
            DispatchHelper.DispatcherQueueBackground(() => this.SearchResults(filtered.ToList(), (string)e));
        }

        /// <summary>
        /// Sets the results to the collection result.
        /// </summary>
        /// <param name="result">The result as an object.</param>
        /// <param name="searchValue">The search value.</param>
        private void SearchResults(System.Collections.Generic.List<GraphObject> result, string searchValue)
        {
            // Results from an older query are dropped when the text has changed since it was sent,
            // so only the latest search fills the list.
            if (!string.Equals(searchValue, this.SearchText))
            {
                return;
            }

            this.HasResults = result.Any();
            this.CollectionResults.Clear();
            this.OriginalCollection?.Clear();
            foreach (var item in result)
            {
                this.CollectionResults.Add(new SearchGraphObjectViewModel(item, this.Context));
            }

            this.IsSearching = false;
            this.IsSearchComplete = true;
        }

        #endregion Methods
    }
}
