using System;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities.Filtering;
    using JaldeMex.ProcessExpert.Utilities.WPF;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser;
    using ApplicationTextResources = JaldeMex.ProcessExpert.ApplicationWorkArea.Resources.ApplicationTextResources;

    /// <summary>
    /// Browser model listing the application templates.
    /// </summary>
    public class ApplicationTemplateBrowser : BrowserViewModel, IDragHandler, IDropHandler, IContextualHelpProvider
    {
        /// <summary>
        /// Search history context for the Application Template Browser.
        /// </summary>
        private const string TemplateBrowserSearchHistoryContext = "TemplateBrowser";

        /// <summary>
        /// Filters used by this browser.
        /// </summary>
        private List<FilterItem> browserFilters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationTemplateBrowser"/> class.
        /// </summary>
        /// <param name="frame">The IViewFrame panel instance where the model will be displayed.</param>
        public ApplicationTemplateBrowser(IViewFrame frame)
            : base(frame)
        {
            //// Only drag operations are supported in template browser
            this.AllowOnlyDrag = true;

            //// filter and sort on viewmodel properties
            this.FilterAndSortOnViewModelColumns.Add("Subtype");

            //// sort template name and version
            this.DeferredSortDescriptions.Add(new SortDescription("ViewModel.Identifier", ListSortDirection.Ascending));
            // Version is a secondary key, so templates that share an Identifier are ordered by
            // version.
            this.DeferredSortDescriptions.Add(new SortDescription("ViewModel.Version", ListSortDirection.Ascending));

            //// Search history context key of this browser
            this.BrowserSearchHistoryContext = TemplateBrowserSearchHistoryContext;
        }

        /// <summary>
        /// Generates the filters necessary to filter the template browser.
        /// </summary>
        /// <returns>A list containing the <see cref="FilterItem"/> objects necessary to filter items in this browser.</returns>
        protected override List<FilterItem> GenerateFilters()
        {
            this.browserFilters = new List<FilterItem>();
            // Composites is selected by default and Facets is not, so the browser opens showing
            // composites only. Both use the Or operation and are combined in RunDefaultFilters.
            this.browserFilters.Add(new FilterItem(info => FilterComposites(info)) { Name = TextResources.Composites, IsSelected = true, FilterOperation = FilterOperation.Or });
            this.browserFilters.Add(new FilterItem(info => FilterFacets(info)) { Name = TextResources.Facets, IsSelected = false, FilterOperation = FilterOperation.Or });
            // This filter is always selected, uses the And operation and has no visual
            // representation, so every other filter result is narrowed to valid application
            // templates.
            this.browserFilters.Add(new FilterItem(info => FilterValidApplicationTemplates(info)) { Name = "ValidApplicationTemplates", IsSelected = true, FilterOperation = FilterOperation.And, HasVisualRepresentation = false });

            // Filters from the base class are appended after this browser's own filters.
            IEnumerable<FilterItem> filters = base.GenerateFilters();
            this.browserFilters.AddRange(filters);

            return this.browserFilters;
        }

        /// <summary>
        /// Filters out templates that are not valid application templates.
        /// </summary>
        /// <param name="item">Item to check if is a valid application template.</param>
        /// <returns>A boolean indicating wheter the browser node is to be shown or not.</returns>
        private static bool FilterValidApplicationTemplates(object item)
        {
            var template = CommonHelper.GetTemplateFromItem(item) as Template;
            if (template != null)
            {
                // Only valid templates of the Procedural type count as application templates.
                return template.Valid && template.Type == TemplateType.Application;
            }
            else
            {
                // Items with no template pass only when they are a Group, so grouping nodes stay
                // visible as containers for the templates that pass.
                return item is Group;
            }
        }

        /// <summary>
        /// Filters out items that are not composites.
        /// </summary>
        /// <param name="item">Item to check if is a composite.</param>
        /// <returns>A boolean indicating whether the browser node is to be shown or not.</returns>
        private static bool FilterComposites(object item)
        {
            // Groups also pass, so that the Composite filter does not hide the nodes that hold
            // composites.
            return CommonHelper.GetTemplateFromItem(item) is Composite || item is Group;
        }

        /// <summary>
        /// Filters out items that are not facets.
        /// </summary>
        /// <param name="item">Item to check if is a facet.</param>
        /// <returns>A boolean indicating wheter the browser node is to be shown or not.</returns>
        private static bool FilterFacets(object item)
        {
            // Groups also pass, so that the Facet filter does not hide the nodes that hold facets.
            return CommonHelper.GetTemplateFromItem(item) is Facet || item is Group;
        }

        /// <summary>
        /// Evaluates the selected default filters against an item.
        /// </summary>
        /// <param name="item">Item to evaluate.</param>
        /// <returns>True if the item matches the filter criteria, false otherwise.</returns>
        protected override bool RunDefaultFilters(object item)
        {
            List<FilterItem> filtersToRun = new List<FilterItem>();
            // The selection state of DefaultFilters is read through the application dispatcher and
            // copied into a list, so the evaluation below works on a fixed set of filters.
            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () => filtersToRun = this.DefaultFilters.Where(value => value.IsSelected.Value).ToList(), false);

            // Filters marked Or form one group that is evaluated before the And filters.
            List<FilterItem> orFilters = filtersToRun.Where(value => value.FilterOperation == FilterOperation.Or).ToList();

            bool matchesOrFilters = orFilters.Count == 0;
            if (matchesOrFilters)
            {
                // Reached only when no Or filter is selected, and then the Or stage starts as true
                // so that every item passes it. For example, with both Composites and Facets
                // deselected, only the And filters decide.
                matchesOrFilters = filtersToRun.Any(value => value.FilterOperation == FilterOperation.Or) ? false : true;
            }

            // Or filters combine by disjunction. With only Composites selected, a Facet template
            // fails this stage and a Composite passes. With Composites and Facets both selected,
            // either kind passes.
            matchesOrFilters = orFilters.Aggregate(matchesOrFilters, (current, allOrFilter) => current || allOrFilter.Evaluate(item));

            // The And stage starts from the Or result, so an item that failed every selected Or
            // filter is rejected no matter what the And filters say.
            bool matchesAndFilters = matchesOrFilters;
            // Every selected And filter must hold, such as the hidden ValidApplicationTemplates
            // filter. With no And filter selected, the Or result is returned as it stands.
            return filtersToRun.Where(value => value.FilterOperation == FilterOperation.And).Aggregate(matchesAndFilters, (current, andFilter) => current && andFilter.Evaluate(item));
        }

        /// <summary>
        /// Gets the object that contains information about the drag.
        /// </summary>
        /// <param name="dragDropInformation">Contains information about the drag.</param>
        /// <returns>The object that contains information about the drag.</returns>
        public System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // A drag whose source is this browser itself is cancelled by throwing. Any other
            // source supplies its own data.
            if (dragDropInformation.DragSource == this)
            {
                throw new OperationCanceledException();
            }

            return dragDropInformation.DragSource.GetData(dragDropInformation);
        }

        /// <summary>
        /// Indicates if the current object can be dragged.
        /// </summary>
        /// <param name="dragDropInformation">Contains information about the drag.</param>
        /// <returns>Contains information about if the drag can be made or not.</returns>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus();
            // DragSource is cast to LazyItemViewModel, so a drag source of any other type throws
            // here. Items that do not resolve to a Template, such as groups, cannot be dragged.
            Template draggedTemplate = CommonHelper.GetTemplateFromItem(((LazyItemViewModel)dragDropInformation.DragSource).Model) as Template;
            dragStatus.ShowInformation = true;
            dragStatus.DropPosition = DragDropPosition.After;
            if (draggedTemplate != null)
            {
                dragStatus.DragDropValid = true;
                // Valid drags report a Move effect and show the template Identifier as their
                // information text.
                dragStatus.Effects = System.Windows.DragDropEffects.Move;
                dragStatus.Information = draggedTemplate.Identifier;
                dragStatus.ShowInformation = true;
            }
            else
            {
                dragStatus.DragDropValid = false;
                dragStatus.Effects = System.Windows.DragDropEffects.None;
                dragStatus.Information = TextResources.DragNotAllowed;
            }

            return dragStatus;
        }

        /// <summary>
        /// Indicates if the current object can be handled.
        /// </summary>
        /// <param name="dragSource">Contains information about the object that is being dragged.</param>
        /// <returns>True if the information received can be handled.</returns>
        public bool CanHandle(IDragSource dragSource)
        {
            // Every drag source is accepted here. Whether a drop is possible is decided by CanDrop
            // and GetDragOverInformation, which always refuse it.
            return true;
        }

        /// <summary>
        /// Returns the results from dragging over a potential drop target.
        /// </summary>
        /// <param name="feedback">Mouse information during a drag-and-drop operation.</param>
        /// <param name="dragDropInformation">Contains information about the event being handled.</param>
        /// <returns>The drag status over a drop target.</returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragStatusEvent = new DragStatus();
            // Dragging over this browser is always reported as invalid, with the drop error shown
            // as a tooltip.
            dragStatusEvent.DragDropValid = false;
            dragStatusEvent.ShowInformation = true;
            dragStatusEvent.Effects = System.Windows.DragDropEffects.None;
            dragStatusEvent.Information = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ApplicationTextResources.DropError);
            dragStatusEvent.ShowInformationAsTooltip = true;
            return dragStatusEvent;
        }

        /// <summary>
        /// Allows the  drop handler to complete any final actions before the item is dropped.
        /// </summary>
        /// <param name="dragDropInformation">Contains information about the event being handled.</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            //// No actions needed
        }

        /// <summary>
        /// Indicates if the current object can handle a drop operation.
        /// </summary>
        /// <param name="dragDropInformation">Contains information about the event being handled.</param>
        /// <returns>Information about if the drop target can accept items.</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatusEvent = new DragStatus();
            // Drops are always refused, matching AllowOnlyDrag set in the constructor.
            dragStatusEvent.DragDropValid = false;
            dragStatusEvent.ShowInformation = true;
            dragStatusEvent.Effects = System.Windows.DragDropEffects.None;
            dragStatusEvent.Information = string.Format(global::System.Globalization.CultureInfo.CurrentCulture, ApplicationTextResources.DropError);
            dragStatusEvent.ShowInformationAsTooltip = true;
            return dragStatusEvent;
        }

        /// <summary>
        /// Gets context sensitive help context data based upon the passed parameter.
        /// </summary>
        /// <param name="item">Object to consider when building the help context.</param>
        /// <param name="invokeContext">Arguments to use when calculating the help context.</param>
        /// <returns>Context object associated to this help action.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A single fixed help topic is returned for the whole browser, whatever the item is.
            return new HelpContext("AE.ApplicationTemplateBrowser", false, string.Empty);
        }

        /// <summary>
        /// Indicates whether this object can provide help context based upon the passed parameter.
        /// </summary>
        /// <param name="item">Target item to evaluate.</param>
        /// <param name="invokeContext">Arguments to use when calculating the help context.</param>
        /// <returns>
        /// True if this object can provide help context data based upon the passed item.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is handled only when no specific HelpItem is set, which leaves item-level help
            // to other providers.
            return item.HelpItem == null;
        }
    }
}
