/*
 * Presents the Reference children of a Group model as a list of ListBaseTemplate view models in a
 * grid that can be filtered, dragged from, dropped onto and asked for contextual help.
 * OnItemsSourceInitialize builds Templates from the group's references and copies them into
 * FilteredTemplates, which is what the grid actually binds to. A subscription to Group.Children
 * then adds or removes view models as references come and go, and OnTemplatesCollectionChanged
 * mirrors each add or remove into FilteredTemplates. Rename and Select find an item in the items
 * source and queue EditReference or HighlightedReference on the dispatcher so the view can react.
 * Filter rebuilds FilteredTemplates from Templates through GetFilteredList, which reads columns by
 * reflection.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.DataModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.AuxillaryViews;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Views.Controls;
using JaldeMex.ProcessExpert.Utilities.Attributes;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Utilities.WPF.Behaviors;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
	/// <summary>
	/// Wraps a GraphGroup whose Model is a Group and keeps two lists in step: Templates holds every
	/// reference's view model, FilteredTemplates only those passing the current column filters.
	/// </summary>
	public class ListBaseTemplates : List, IDropHandler, IDropTarget, IDragHandler, IDragSource, IFeedbackProvider, IContextualHelpProvider, ICustomFilteringHandler, ICustomDataGrid
    {
        /// <summary>
        /// A BaseTemplate that Rename(BaseTemplate) was asked to rename before its view model
        /// existed; AddReference clears it once a reference to that template arrives.
        /// </summary>
        private BaseTemplate newTemplate;

        private bool allowDragDrop;
        /// <summary>
        /// Set to true in the constructor and to false in CleanUpmanagedResources; the change
        /// notification fires only when the value actually changes.
        /// </summary>
        public bool AllowDragDrop
        {
            get { return allowDragDrop; }

            set
            {
                if (allowDragDrop != value)
                {
                    allowDragDrop = value;
                    RaiseViewModelPropertyChanged("AllowDragDrop");
                }
            }
        }

        /// <summary>
        /// Gets the Group - Model object.
        /// </summary>
        public Group Group
        {
            get { return (Group)Model; }
        }

        /// <summary>
        /// Gets the logic parent of this model.
        /// </summary>
        public object LogicParent 
        { 
            // Comes from the local context's parent, not from the Group model.
            get { return Context.LocalContext.Parent; } 
        }

        /// <summary>
        /// Holds one view model per Reference child; FilteredTemplates is the subset shown after
        /// filtering.
        /// </summary>
        public ObservableCollection<ListBaseTemplate> Templates { get; set; }

        /// <summary>
        /// Gets or sets the filtered templates.
        /// </summary>
        /// <value>The viewmodels.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
		public ObservableCollection<ListBaseTemplate> FilteredTemplates { get; set; }

        /// <summary>
		///     Gets the grid view model.
		/// </summary>
		public GridViewDataControlViewModel GridDataModel { get; private set; }

	    /// <summary>
	    /// gets the parent folder.
	    /// </summary>
	    public GraphGroup ParentFolder { get; private set; }

        private ListBaseTemplate highlightedReference;
        
        /// <summary>
        /// The view watches this property; Rename and Select set it through a background dispatch
        /// after marking the item selected.
        /// </summary>
        [RaisePropertyChanged]
        public ListBaseTemplate HighlightedReference
        {
            get { return highlightedReference; }
            set
            {
                if (highlightedReference != value)
                {
                    highlightedReference = value;
                    RaiseViewModelPropertyChanged("HighlightedReference");
                }
            }
        }

        private ListBaseTemplate editReference;

        /// <summary>
        /// Set by Rename when a newly created template should open straight into edit mode.
        /// </summary>
        [RaisePropertyChanged]
        public ListBaseTemplate EditReference
        {
            get { return editReference; }
            set
            {
                if (editReference != value)
                {
                    editReference = value;
                    RaiseViewModelPropertyChanged("EditReference");
                }
            }
        }

        /// <summary>
		///     Creates a new ListBaseTemplates.
		/// </summary>
		public ListBaseTemplates(GraphGroup viewModel, PackageContext context)
			: base(viewModel.Model, context)
		{
            // Templates is assigned only in OnItemsSourceInitialize, so that must already have run
            // for this subscription to attach to a non-null collection.
            Templates.CollectionChanged += OnTemplatesCollectionChanged;

            // set the parent folder to identify the drop
            ParentFolder = viewModel;

			// initialize the grid view data model
			GridDataModel = new GridViewDataControlViewModel(viewModel.Model, context.GlobalContext.ViewFrame, null);
            // Uses the property setter, so a change notification is raised here.
            AllowDragDrop = true;

            // initialize the filters
            Filters = new List<ColumnFilterDataItem>();
		}

        /// <summary>
		///     Initializes the ItemsSource to USED elements.
		/// </summary>
		/// <returns> returns the source. </returns>
		protected override System.Collections.Specialized.INotifyCollectionChanged OnItemsSourceInitialize()
		{
            // Created first so OnTemplatesCollectionChanged has a target once Templates starts
            // changing.
            FilteredTemplates = new JaldeMex.ProcessExpert.Collections.ObservableCollection<ListBaseTemplate>();
            // Children that are not Reference are skipped; each view model wraps the reference's
            // Target and keeps the Reference itself as Owner, which is what Rename later matches
            // on.
            Templates = new ObservableCollection<ListBaseTemplate>(Group.Children.OfType<Reference>().Select(cl => ViewModelFactory.CreateViewModel(cl.Target, Frame, new PackageContext(Context.GlobalContext, this), new ListBaseTemplateExtraConstruction() { Owner = cl }) as ListBaseTemplate));
            
            // Subscribes only after the initial snapshot is built, so references already present
            // are not added a second time.
            ChildrenInitialize();

            // At this point there's no filter so Templates = FilteredTemplates
            FilteredTemplates.AddRange(Templates);

			// The grid binds to the filtered collection, so ItemsSource is FilteredTemplates, not
			// Templates.
			return FilteredTemplates;
		}

        private void ChildrenInitialize()
        {
            ((INotifyCollectionChanged)Group.Children).CollectionChanged += ChildrenCollectionChanged;
        }
        
        /// <summary>
        /// Adding to Templates triggers OnTemplatesCollectionChanged, which puts the new view model
        /// into FilteredTemplates before Rename looks it up there.
        /// </summary>
        internal void AddReference(Reference reference)
        {
            var viewModel = ViewModelFactory.CreateViewModel(reference.Target, Frame, new PackageContext(Context.GlobalContext, this),
                new ListBaseTemplateExtraConstruction
                {
                    Owner = reference
                }) as ListBaseTemplate;

            // A factory result that is not a ListBaseTemplate is dropped without any change to the
            // lists.
            if (viewModel == null)
            {
                return;
            }

            Templates.Add(viewModel);

            // Clears the pending rename request when this reference points at the template that
            // Rename(BaseTemplate) could not yet find.
            if (newTemplate == reference.Target)
            {
                newTemplate = null;
                Rename(reference);
            }
            else
            {
                Rename(reference);
            }
        }

        private void ChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Group.Children may change off the UI thread; the observable collections bound to the
            // grid are only touched through the application dispatcher.
            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
            {
                // Only Add and Remove are handled; Replace, Move and Reset notifications leave
                // Templates unchanged.
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (Reference reference in e.NewItems.OfType<Reference>())
                    {
                        AddReference(reference);
                    }
                }

                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (Reference reference in e.OldItems.OfType<Reference>())
                    {

                        // Matching is by target template, so a reference whose view model was
                        // never created yields null, which RemoveTemplate tolerates.
                        ListBaseTemplate viewModel = Templates.FirstOrDefault(v => v.BaseTemplate == reference.Target);
                        DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () => RemoveTemplate(viewModel));
                      
                    }
                }
                
            });
        }

        /// <summary>
        /// Removing from Templates also removes the item from FilteredTemplates through
        /// OnTemplatesCollectionChanged.
        /// </summary>
        private void RemoveTemplate(ListBaseTemplate viewModel)
        {
            // if the viewmodel is removed in the BreindService we may meet a NUll on this point, since this cannot happened in the normal flow, we make this check
            if (Templates != null && viewModel != null)
            {
                Templates.Remove(viewModel);
            }
        }
        
        /// <summary>
        /// Only items currently visible in ItemsSource can be found; one hidden by a filter makes
        /// this return early without resetting the create-context flag.
        /// </summary>
        public void Rename(Reference sender)
        {
            var tempcollection = (ObservableCollection<ListBaseTemplate>)ItemsSource;
        
            var item = tempcollection.FirstOrDefault(i => ((ViewModelBase)i).Model.Equals(sender));
            if (item == null)
            {
                return;
            }

            // Clears every selection first, so after this call at most the renamed item is
            // selected.
            foreach (ListBaseTemplate view in tempcollection)
            {
                view.IsSelected = false;
            }

            // A template just created in this context and not moved opens for inline editing;
            // otherwise it is only selected and highlighted.
            if (!Context.GlobalContext.IsMoved && Context.GlobalContext.IsCreatedInCurrentContext)
            {
                item.IsEditing = true;
                item.IsRenamed = true;
                DispatchHelper.DispatcherQueueBackground(() => EditReference = item);
            }
            else
            {
                item.IsEditing = false;                
                item.IsSelected = true;
                DispatchHelper.DispatcherQueueBackground(() => HighlightedReference = item);
            }

            // Resets the global create flag after either branch, so the next call falls into the
            // select-only branch unless the flag is set again.
            Context.GlobalContext.ResetCreateContextProperty();
        }

        /// <summary>
        /// Unlike Rename, deselects every visible item even when the reference is not found.
        /// </summary>
        public void Select(Reference sender)
        {
            var tempcollection = (ObservableCollection<ListBaseTemplate>)ItemsSource;

            foreach (ListBaseTemplate view in tempcollection)
            {
                view.IsSelected = false;
            }

            var item = tempcollection.FirstOrDefault(i => ((ViewModelBase)i).Model.Equals(sender));
            if (item == null)
            {
                return;
            }

            item.IsSelected = true;
            // Two nested background dispatches: the first publishes the item as
            // HighlightedReference, the second turns its Edit off, clears HighlightedReference and
            // reasserts the selection, so the view sees the highlight once and then a cleared
            // value.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                HighlightedReference = item;
                DispatchHelper.DispatcherQueueBackground(() =>
                {
                    if (HighlightedReference != null)
                    {
                        HighlightedReference.Edit = false;
                    }
                    HighlightedReference = null;
                    item.IsSelected = true;
                });
            });
        }
        
        /// <summary>
		/// Handles the drop of a drop target.
		/// </summary>
		public void OnDrop(DragDropInformation dragDropInformation)
		{          
            // Drop handling is delegated to the global context; this list does not move references
            // itself.
            Context.GlobalContext.OnDrop(dragDropInformation);
		}

        /// <summary>
        /// Forwards to the Reference overload using the view model's own reference.
        /// </summary>
        public void Rename(ListBaseTemplate sender)
        {
            Rename(sender.Reference);
        }

        /// <summary>
        /// If the template is not yet in Templates, the request is remembered in newTemplate and
        /// AddReference renames the template when its reference arrives.
        /// </summary>
        public void Rename(BaseTemplate sender)
        {
            var viewmodel = Templates.FirstOrDefault(v => v.BaseTemplate == sender);
            if (viewmodel != null)
            {
                viewmodel.Rename();
            }
            else
            {
                newTemplate = sender;
            }
        }

        /// <summary>
		/// Gets the data to be dragged here.
		/// </summary>

		public IDataObject GetData(DragDropInformation dragDropInformation)
		{
            // Assumes SelectedInstances is an ObservableCollection<object>; any other type makes
            // the cast throw.
            IEnumerable<object> data = (ObservableCollection<object>)GridDataModel.SelectedInstances;
            return new DataObject(typeof(IEnumerable<object>), data);
		}

		/// <summary>
		/// Determines whether this instance can drag this instance.
		/// </summary>
		public DragStatus CanDrag(DragDropInformation dragDropInformation)
		{
            // A drag is valid only when the information carries a drag source.
            return dragDropInformation.DragSource == null ? Helper.InvalidDrag(null) : Helper.ValidDrag();
		}

		/// <summary>
		/// Determines whether this can handle the specified drag source.
		/// </summary>
		public bool CanHandle(IDragSource dragSource)
		{
			return true;
		}

		/// <summary>
		/// Determines whether this item can drop.
		/// </summary>
		public DragStatus CanDrop(DragDropInformation dragDropInformation)
		{
            // The move rules live in TemplateExplorerContext; GetDragOverInformation reuses this
            // so hover feedback matches the real drop outcome.
            return TemplateExplorerContext.GetDropMoveStatus(dragDropInformation);
		}

		/// <summary>
		/// Gets the drag over information.
		/// </summary>
		public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
		{
            return CanDrop(dragDropInformation);
		}

        /// <summary>
        /// Unhooks from Group.Children before disposing, so no later add or remove reaches
        /// AddReference or RemoveTemplate during teardown.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            newTemplate = null;
            ((INotifyCollectionChanged)Group.Children).CollectionChanged -= ChildrenCollectionChanged;
            AllowDragDrop = false;
            if (GridDataModel != null)
            {
                GridDataModel.Dispose();
                GridDataModel = null;
            }

            // Each template view model is disposed here, as this list created them.
            foreach (var item in Templates)
            {
                item.Dispose();
            }

            Templates.Clear();
            // Templates becomes null after cleanup; RemoveTemplate checks for this.
            Templates = null;
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// From the help toolbar: exactly one selected template gives its identifier and version,
        /// several give a warning, none fall through to the folder-level default topic.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.HelpToolbar)
            {
                var selected = Templates.Where(template => template.IsSelected).ToList();
                if (selected.Count == 1)
                {
                    return new HelpContext(selected[0].Identifier, true, selected[0].Version);
                }
                else if (selected.Count > 1)
                {
                    return new HelpContext("Contextual help cannot be shown when multiple elements are selected", TrailSeverity.Warning);
                }
            }
            else
            {
                // From any other invocation the help item itself must be a ListBaseTemplate;
                // otherwise the default topic is returned.
                var template = item.HelpItem as ListBaseTemplate;
                if (template != null)
                {
                    return new HelpContext(template.Identifier, true, template.Version);
                }
            }
            return new HelpContext("GT.ExpandedFolderEntity");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Keeps FilteredTemplates in step for adds and removes only; new items are appended even
        /// when a filter is active, until Filter runs again.
        /// </summary>
        private void OnTemplatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    var tempAdd = e.NewItems.OfType<ListBaseTemplate>().ToList();
                    FilteredTemplates.AddRange(tempAdd);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var tempRemove = e.OldItems.Cast<ListBaseTemplate>().ToList();
                    FilteredTemplates.RemoveRange(tempRemove);
                    break;
            }
        }

        #region Filtering implementation

        /// <summary>
        /// Empty after construction; each entry names a view model property and holds that column's
        /// filter conditions.
        /// </summary>
        public IList<ColumnFilterDataItem> Filters
        {
            get;
            private set;
        }


        /// <summary>
        /// Only the "SubType" binding maps to a localized column name; every other binding member
        /// is returned unchanged.
        /// </summary>
        public string GetColumnMappingFromBinding(string bindingMember)
        {
            if (bindingMember.Equals("SubType"))
            {
                return Strings.SubType;
            }

            return bindingMember;
        }

        /// <summary>
        /// Adds one string per template, so equal values appear as often as they occur, and a null
        /// property becomes the empty string.
        /// </summary>
        public IList<string> GetDistinctFilterValues(string columnName)
        {
            var distinctValuesList = new List<string>();

            // With no templates the list is returned empty without any reflection.
            if (!Templates.Any())
            {
                return distinctValuesList;
            }

            var collectionToFilter = Templates.ToList();

            // if there are any filters applied, filter the collection so that the subsequent filters can work on the reduced collection.  
            if (Filters.Any())
            {
                // Filters on the requested column itself are left out, so its value list reflects
                // only the other columns' filters.
                collectionToFilter = GetFilteredList(Templates.ToList(), Filters.Where(x => x.Name != columnName).ToList());
            }

            foreach (var template in collectionToFilter)
            {
                // columnName must name a public property on the template's runtime type, since
                // GetProperty's result is used without a check.
                var treeItemPropertyValue = template.GetType().GetProperty(columnName).GetValue(template, null);

                distinctValuesList.Add(treeItemPropertyValue != null ? treeItemPropertyValue.ToString() : String.Empty);
            }

            return distinctValuesList;
        }

        /// <summary>
        /// Clears and refills the list passed as searchList, so callers pass a copy such as
        /// Templates.ToList(). Example: templates A ("abc") and B ("xyz"), one column with a single
        /// And filter Contains "ab": A matches, filterList becomes [A], and [A] is returned.
        /// </summary>
        private List<ListBaseTemplate> GetFilteredList(List<ListBaseTemplate> searchList, IList<ColumnFilterDataItem> filters)
        {
            // No filters returns the input list as it is.
            if (!filters.Any())
            {
                return searchList;
            }

            var resultList = new List<ListBaseTemplate>();
            var filterList = new List<ListBaseTemplate>();

            foreach (var filterItem in filters)
            {
                // Records whether the last condition of this column was Or; it decides at the end
                // whether an empty result still replaces filterList.
                var lastIsOr = false;
                foreach (var filter in filterItem.Filters)
                {
                    var filterValueList = filter.Values;
                    lastIsOr = filter.LogicalOperator == FilterCompositionLogicalOperator.Or;

                    // An Or condition searches the previous narrowed set when one exists, and
                    // otherwise keeps the current searchList.
                    if (filter.LogicalOperator == FilterCompositionLogicalOperator.Or)
                    {
                        if (filterList.Any())
                        {
                            searchList.Clear();
                            searchList.AddRange(filterList);
                        }
                    }
                    else
                    {
                        // An And condition starts a fresh result; Or keeps adding to what earlier
                        // conditions matched.
                        resultList.Clear();
                    }

                    foreach (var template in searchList)
                    {
                        bool innerMatches = false;

                        // Reads the column's value by reflection; a null value is compared as the
                        // empty string.
                        var treeItemPropertyValue = template.GetType().GetProperty(filterItem.Name)
                            .GetValue(template, null);

                        string templatePropertyValue = string.Empty;
                        if (treeItemPropertyValue != null)
                        {
                            templatePropertyValue = treeItemPropertyValue.ToString();
                        }

                        // All comparisons ignore case, and a condition matches when any of its
                        // values matches; IsEmpty and IsNotEmpty ignore the values and treat
                        // whitespace as empty.
                        switch (filter.Operator)
                        {
                            case FilterOperator.IsEqualTo:
                                innerMatches = filterValueList.Any(x => templatePropertyValue.Equals(x, StringComparison.OrdinalIgnoreCase));
                                break;
                            case FilterOperator.StartsWith:
                                innerMatches = filterValueList.Any(x => templatePropertyValue.StartsWith(x, StringComparison.OrdinalIgnoreCase));
                                break;
                            case FilterOperator.EndsWith:
                                innerMatches = filterValueList.Any(x => templatePropertyValue.EndsWith(x, StringComparison.OrdinalIgnoreCase));
                                break;
                            case FilterOperator.IsNotEqualTo:
                                // With several values this is true when the property differs from
                                // at least one of them.
                                innerMatches = filterValueList.Any(x => !templatePropertyValue.Equals(x, StringComparison.OrdinalIgnoreCase));
                                break;
                            case FilterOperator.Contains:
                                innerMatches = filterValueList.Any(x => templatePropertyValue.ToUpperInvariant().Contains(x.ToUpperInvariant()));
                                break;
                            case FilterOperator.DoesNotContain:
                                innerMatches = filterValueList.Any(x => !templatePropertyValue.ToUpperInvariant().Contains(x.ToUpperInvariant()));
                                break;
                            case FilterOperator.IsEmpty:
                                innerMatches = String.IsNullOrWhiteSpace(templatePropertyValue);
                                break;
                            case FilterOperator.IsNotEmpty:
                                innerMatches = !String.IsNullOrWhiteSpace(templatePropertyValue);
                                break;
                        }

                        if (innerMatches)
                        {
                            resultList.Add(template);
                        }
                    }
                    // For the first Or condition filterList is seeded with all Templates, so a
                    // later Or searches the full set.
                    if (filter.LogicalOperator == FilterCompositionLogicalOperator.Or)
                    {
                        if (!filterList.Any())
                        {
                            filterList.Clear();
                            filterList.AddRange(Templates);
                        }
                    }
                    else if (filter.LogicalOperator == FilterCompositionLogicalOperator.And)
                    {
                        filterList.Clear();
                        filterList.AddRange(resultList);
                        searchList.Clear();
                        searchList.AddRange(filterList);
                        resultList.Clear();
                    }
                }

                // all the filters with the same columnname will be added to the Parent list if it is not already present. This is required to create the AND condition manually. 
                if (resultList.Any() || lastIsOr)
                {
                    filterList.Clear();
                    filterList.AddRange(resultList);
                }
            }

            // The result of the last column processed is returned, having searched sets that
            // earlier columns narrowed.
            return filterList;
        }

        /// <summary>
        /// Rebuilds FilteredTemplates from scratch, from a copy of Templates, each time it is
        /// called.
        /// </summary>
        public void Filter()
        {
            if (Filters.Any())
            {
                var collectionToFilter = GetFilteredList(Templates.ToList(), Filters);
                FilteredTemplates.Clear();
                FilteredTemplates.AddRange(collectionToFilter);
            }
            else
            {
                // With no filters every template is shown again.
                FilteredTemplates.Clear();
                FilteredTemplates.AddRange(Templates);
            }
        }
        #endregion


    }
}
