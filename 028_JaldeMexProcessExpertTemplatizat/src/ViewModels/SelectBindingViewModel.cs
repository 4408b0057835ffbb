/*
 * Backs a dialog that lists the graph ports a template element can be bound to and creates the
 * chosen bindings. The main constructor takes the target view model, gets all ports and edges from
 * the editor context's content manager, keeps the ports that EdgeHelper says can connect to the
 * target's reference port, and turns each into a CompatiblePin. The pins go into a flat Collection
 * and into a tree under one root pin. Typing into CurrentSearchText records the ticked pins by
 * full path and updates a per-letter search history; after a short delay it rebuilds the pins,
 * filters them by path and re-ticks the remembered selections. The OK command turns every selected
 * pin into a CreateBindingArgs, oriented by the dialog's direction, and runs them all as one
 * CreateBindings command whose completion sets CloseDialog; cancelling or closing while pins are
 * ticked asks for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CategoryItems;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Views;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

using BindingType = JaldeMex.ProcessExpert.Templatization.BindingType;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Every pin created here, except the root pins, gets this instance as its Source.
    /// </summary>
    public class SelectBindingViewModel : ViewModelBase,  IContextualHelpProvider
    {
        /// <summary>
        /// Defines the OkCommand
        /// </summary>
        protected RelayCommand okcommand;

        /// <summary>
        /// Defines the storage context of the search history
        /// </summary>
        private const string CreateBindingSearchHistoryContext = "CreateBindingBrowser";

        /// <summary>
        /// Defines the root item of the tree
        /// </summary>
        private CompatiblePin root;

        /// <summary>
        /// Defines the action used while filling the tree items
        /// </summary>
        private Action<CompatiblePin, IEnumerable<string>, CompatiblePin> ensureExists;

        /// <summary>
        /// Gets the collection of compatible pins
        /// </summary>
        public ObservableCollection<CompatiblePin> Collection { get; protected set; }

        /// <summary>
        /// Gets the context value.
        /// </summary>
        public BaseTemplateEditorContext Context => this.frame.ContextInfo is BaseTemplateEditorContext
                    ? (BaseTemplateEditorContext)this.frame.ContextInfo
                    : null;

        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        public virtual RelayCommand OkCommand
        {
            get
            {
                // Created on first read and reused afterwards. CanExecute needs at least one
                // ticked pin with a ModelInfo, counting pins that the current filter hides.
                return this.okcommand ?? (this.okcommand = new RelayCommand(this.CreateBinding, () => this.SelectedItems != null && this.SelectedItems.Any() && this.SelectedItems.Where(item => item != null && item.ModelInfo != null).Count() > 0 ));
            }
        }

        /// <summary>
        /// Gets the CloseCommand.
        /// </summary>
        public RelayCommand<CancellableRoutedEventArgs> CloseCommand
        {
            // A new command is built on every read; it routes the window's closing event to
            // CloseDialogCommand, which may cancel the close.
            get { return new RelayCommand<CancellableRoutedEventArgs>(this.CloseDialogCommand); }
        }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public RelayCommand CancelCommand
        {
            // Wraps CancelDialogCommnad, which sets CloseDialog only after the confirmation rules
            // it applies.
            get { return new RelayCommand(this.CancelDialogCommnad); }
        }

        /// <summary>
        /// Becomes true once the dialog may close: after the bindings command completes, or after a
        /// cancel that was confirmed or had nothing ticked. CloseDialogCommand then lets the close
        /// through without asking again.
        /// </summary>
        private bool closeDialog;

        /// <summary>
        /// Gets or sets a value indicating whether close dialog is true.
        /// </summary>
        public bool CloseDialog
        {
            get { return this.closeDialog; }
            set
            {
                if (this.closeDialog != value)
                {
                    this.closeDialog = value;
                    this.RaiseViewModelPropertyChanged("CloseDialog");
                }
            }
        }

        /// <summary>
        /// Set to Searching by every constructor.
        /// </summary>
        private BrowserItemsControlMode browserItemsControlMode;

        /// <summary>
        /// Gets the value indicating what is displayed in the browser. 
        /// </summary>
        [RaisePropertyChanged]
        public BrowserItemsControlMode BrowserItemsControlMode
        {
            get { return this.browserItemsControlMode; }
            set
            {
                if (this.browserItemsControlMode != value)
                {
                    this.browserItemsControlMode = value;
                    this.RaiseViewModelPropertyChanged("BrowserItemsControlMode");
                }
            }
        }

        /// <summary>
        /// Gets default filters
        /// </summary>
        public IList<FilterItem> DefaultFilters { get; private set; }

         /// <summary>
         /// Suggestions under the search box: either the typed text alone or up to three stored
         /// entries that start with it.
         /// </summary>
         private IEnumerable<string> searchHistoryResults;

        [RaisePropertyChanged]
        public IEnumerable<string> SearchHistoryResults
        {
            get => searchHistoryResults;
            set
            {
                if (searchHistoryResults != value)
                {
                    searchHistoryResults = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.SearchHistoryResults));
                }
            }
        }

        /// <summary>
        /// Turned off at the start of each history update, and turned on only when the suggestions
        /// offer something other than the exact typed text.
        /// </summary>
        private bool isSearchHistoryVisible;
        [RaisePropertyChanged]
        public bool IsSearchHistoryVisible
        {
            get => isSearchHistoryVisible;
            set
            {
                if (isSearchHistoryVisible != value)
                {
                    isSearchHistoryVisible = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsSearchHistoryVisible));
                }
            }
        }

        /// <summary>
        /// While this holds non-blank text, typing saves history but does not open the suggestion
        /// list; see the CurrentSearchText setter.
        /// </summary>
        private string selectedTextValue;

        [RaisePropertyChanged]
        public string SelectedTextValue
        {
            get => selectedTextValue;
            set
            {
                if (selectedTextValue != value)
                {
                    selectedTextValue = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.SelectedTextValue));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the search text value used for filtering in the tree results 
        /// </summary>
        public string CurrentSearchText
        {
            get
            {
                return this.currentSearchText;
            }

            set
            {
                this.currentSearchText = value;
                // History suggestions are offered only while SelectedTextValue is blank. With a
                // value set, the text is still saved to history, but the list stays a single entry
                // and hidden.
                bool showHistory = true;
                if (!string.IsNullOrWhiteSpace(this.SelectedTextValue))
                {
                    showHistory = false;
                }
                // Order matters: the history update takes its snapshot of the ticked pins before
                // RefreshSearchFilter replaces them with new, unticked pins.
                this.GetAndUpdateRecentSearchHistory(value, showHistory);                
                // Runs asynchronously, so the setter returns before the list is rebuilt.
                this.RefreshSearchFilter(value);
            }
        }

        /// <summary>
        /// Keeps selectedItemsFullPath in step with the ticks. For non-blank text it then reads the
        /// stored history bucket for the text's first letter, picks suggestions from it and saves
        /// the text back.
        /// </summary>
        private void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory)
        {
            var searchHistoryValue = string.Empty;
            // Hidden by default; only the suggestion branch below shows it again.
            this.IsSearchHistoryVisible = false;

            // Marks every pin now ticked as selected by full path, skipping paths already
            // recorded. The grid is rebuilt on each filter change, so this list is what carries a
            // selection across filters.
            foreach (var item in (this.allItems ?? this.Collection).Where(item => item.IsPinSelected && !selectedItemsFullPath.Contains(item.FullPath)))
            {
                selectedItemsFullPath.Add(item.FullPath);
            }

            // Only unticked pins are dropped from the selection. A path hidden by the current
            // filter keeps its selected state, so selections survive narrowing the search.
            foreach (var item in (this.allItems ?? this.Collection).Where(item => !item.IsPinSelected))
            {
                selectedItemsFullPath.Remove(item.FullPath);
            }

            // Blank or whitespace text stops here. The selection bookkeeping is already done, but
            // the suggestions keep their previous value and nothing is saved.
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                return;
            }

            // History is bucketed by the first character, upper-cased invariantly, so "pump" and
            // "Pipe" share the bucket "P".
            string key = queryValue[0].ToString().ToUpperInvariant();
            //Fetch the history for this template at persistence storage
            searchHistoryValue = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.Local, CreateBindingSearchHistoryContext, key);
            List<string> searchList = null;
            // The default suggestion list is just the typed text. It stays that way when storage
            // holds nothing for the key or when history display is off.
            SearchHistoryResults = new List<string>() { queryValue };
            if (!string.IsNullOrWhiteSpace(searchHistoryValue))
            {
                // The stored value is a comma-separated list. searchList stays null when nothing
                // is stored, and that null is what the save call below receives.
                searchList = searchHistoryValue.Split(',').ToList();
                if (showHistory)
                {
                    //Return matches based on the search text from the history
                    var references = searchList.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    // Keeps the last three matches in stored order. Example: text "pu" with stored
                    // "pump,pull,push,put" gives four matches; RemoveRange(0, 1) leaves pull,
                    // push, put.
                    if (references.Count > 3)
                    {
                        var removeListCount = references.Count - 3;
                        references.RemoveRange(0, removeListCount);
                    }

                    // Reverses that order, so the example shows put, push, pull.
                    SearchHistoryResults = Enumerable.Reverse(references);
                    if (this.SearchHistoryResults != null && this.SearchHistoryResults.Any())
                    {
                        // The list is shown unless its only entry equals the typed text ignoring
                        // case, since that would offer nothing new. An empty match list also
                        // leaves it hidden, because Any fails above.
                        if(SearchHistoryResults.Count() != 1 || 
                           !string.Equals(queryValue, this.SearchHistoryResults.First(), StringComparison.CurrentCultureIgnoreCase))
                        {
                             IsSearchHistoryVisible = true;
                        }
                    }
            }
            }

            // Saves the text under the same storage context, handing over the list that was read
            // from storage, or null.
            SearchHelper.SaveSearchTextToHistoryStorage(queryValue, searchList, CreateBindingSearchHistoryContext);
        }

        private string isExpandedPath = string.Empty;

        /// <summary>
        /// Gets or sets the Identifier is tree expanded or not
        /// DataType - String
        /// </summary>
        [RaisePropertyChanged]
        public string IsExpandedPath
        {
            get
            {
                return this.isExpandedPath;
            }

            set
            {
                if (this.isExpandedPath != value)
                {   
                    this.isExpandedPath = value;
                    this.RaiseViewModelPropertyChanged("IsExpandedPath");
                }
            }
        }

        /// <summary>
        /// Searches and filters the results
        /// </summary>
        protected virtual async void RefreshSearchFilter(string searchText)
        {
            // Waits 200 ms, then rebuilds every pin from compatiblePorts and filters them. Each
            // keystroke starts its own delayed rebuild.
            await Task.Delay(200);
            // Rebuilds the pins from scratch and discards the filtered Collection, so each search
            // starts from the full port list rather than the previous result.
            this.FillGridAndTreeItems(this.compatiblePorts, searchText);
            // Must follow the rebuild, because ReloadItems takes the fresh unfiltered Collection
            // as allItems.
            this.ReloadItems(searchText);
        }

        /// <summary>
        /// Reload all filtered items
        /// </summary>
        /// <param name="searchText"></param>
        protected void ReloadItems(string searchText)
        {
            // Filters by full path, case-insensitive substring. An empty search text matches every
            // row, but a null one would throw in IndexOf. The unfiltered pins are kept, so a
            // selection hidden by the filter still counts in SelectedItems.
            this.allItems = this.Collection;
            this.Collection = new ObservableCollection<CompatiblePin>(this.Collection.Where(port => port.FullPath.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0));
            // Reapplies the remembered selection to every pin, hidden ones included, because the
            // rebuilt pins are new objects that start unticked.
            foreach (var item in this.allItems.Where(item => this.selectedItemsFullPath.Contains(item.FullPath)))
            {
                item.IsPinSelected = true;
            }
            // Collection is an auto-property whose setter raises nothing, so the view is told of
            // the change here.
            this.RaiseViewModelPropertyChanged("Collection");
        }

        /// <summary>
        /// Defines the treeItems
        /// </summary>
        private ObservableCollection<CompatiblePin> treeItems;

        /// <summary>
        /// Defines the loadingInformation
        /// </summary>
        private string loadingInformation = string.Empty;

        /// <summary>
        /// Gets or sets the treeItems
        /// DataType - ObservableCollection<CompatiblePin>
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        [RaisePropertyChanged]
        public ObservableCollection<CompatiblePin> TreeItems
        {
            get
            {
                return this.treeItems;
            }

            protected set
            {
                if (this.treeItems != value)
                {
                    this.treeItems = value;
                    this.RaiseViewModelPropertyChanged("TreeItems");
                }
            }
        }

        /// <summary>
        /// Defines the isTreeViewAvailable
        /// </summary>
        private bool isTreeViewAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether treeView is available
        /// DataType - boolean
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTreeViewAvailable
        {
            get
            {
                return this.isTreeViewAvailable;
            }

            set
            {
                if (this.isTreeViewAvailable != value)
                {
                    this.isTreeViewAvailable = value;
                    this.RaiseViewModelPropertyChanged("IsTreeViewAvailable");
                }
            }
        }

        /// <summary>
        /// Gets the height of child item
        /// </summary>
        public double ItemHeight { get; private set; }

        /// <summary>
        /// Defines the currentSearchText
        /// </summary>
        private string currentSearchText = string.Empty;
        /// <summary>
        /// Defines the full paths of the selected items
        /// </summary>
        protected List<string> selectedItemsFullPath = new List<string>();

        /// <summary>
        /// Defines all pins before the search filter, hidden ones included
        /// </summary>
        private IEnumerable<CompatiblePin> allItems;

        /// <summary>
        /// Ports that passed the connection check. The main constructor fills it once and every
        /// search rebuild reuses it. GetCompatiblePorts skips ports already in it, so a second call
        /// adds no duplicates.
        /// </summary>
        internal List<YPortBase> compatiblePorts = new List<YPortBase>();

        /// <summary>
        /// Initializes a new instance of the SelectBindingViewModel class
        /// </summary>
        public SelectBindingViewModel(IViewFrame frame) : base(frame)
        {
            // This constructor leaves direction at its default and builds no pins, so Collection
            // stays null until something fills it.
            this.frame = frame;
            // An ItemHeight of 20 and the Searching mode are set the same way in all three
            // constructors.
            this.ItemHeight = 20;
            this.BrowserItemsControlMode = BrowserItemsControlMode.Searching;
        }

        private bool isConnectorBinding;

        [RaisePropertyChanged]
        public bool IsConnectorBinding
        {
            get => isConnectorBinding;
            set
            {
                if (isConnectorBinding != value)
                {
                    isConnectorBinding = value;
                    this.RaiseViewModelPropertyChanged(nameof(IsConnectorBinding));
                }
            }
        }

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the target view model
        /// </summary>
        public object TargetViewModel { get; set; }

        /// <summary>
        /// Gets or sets the total number of connected edges
        /// </summary>
        public int ExistingEdges { get; set; }

        /// <summary>
        /// The port template used as the key when GetCompatiblePorts counts edges that are already
        /// connected.
        /// </summary>
        public DefaultPort DefaultPort { get; set; }

        private readonly IViewFrame frame;

        /// <summary>
        /// Set only by the constructors that take arguments. It decides both which port of the
        /// target is the reference port and which way each created binding points.
        /// </summary>
        internal readonly DirectionType direction;

        /// <summary>
        /// Gets the GraphControl.
        /// </summary>
        private YGraphTemplatizationControl GraphControl
        {
            get
            {
                // Null when the frame's context is not a BaseTemplateEditorContext or when the
                // graph's base graph is of another type.
                return this.Context?.Graph.Binder.BaseGraph as YGraphTemplatizationControl;
            }
        }

        /// <summary>
        /// Gets the ContentManager.
        /// </summary>
        private YTemplateContentManager ContentManager => ((YBaseGraph)this.GraphControl)?.ContentManager as YTemplateContentManager;

        public SelectBindingViewModel(IViewFrame frame, object target, DirectionType direction, DefaultPort port)
        : base(frame)
        {
            this.frame = frame;
            this.TargetViewModel = target;
            this.direction = direction;
            this.DefaultPort = port;
            // Input dialogs use the singular title; every other direction uses the plural one.
            this.Title = this.direction == DirectionType.Input ? TextResources.SelectItemToCreateLink : TextResources.SelectItemsToCreateLinks;
            this.ItemHeight = 20;
            this.BrowserItemsControlMode = BrowserItemsControlMode.Searching;
            this.IsExpandedPath = "IsExpanded";
            this.IsTreeViewAvailable = true;
            ViewModelBase sourceViewModel = target as ViewModelBase;
            // Requires the frame's context to be a BaseTemplateEditorContext. CreateBinding later
            // reads this cached view model as the target-side end of every binding.
            this.Context.BindingSourceCached = sourceViewModel;

            // The content manager's full port and edge lists feed the compatibility scan.
            List<YPortBase> allPorts = this.ContentManager.Ports;
            List<YEdgeBase> allEdges = this.ContentManager.Edges;

            this.compatiblePorts = this.GetCompatiblePorts(target, direction, allPorts, allEdges);
            // ExistingEdges is set inside GetCompatiblePorts, so it must run first: the fill
            // copies that count onto every pin. The initial fill has no search text.
            this.FillGridAndTreeItems(compatiblePorts, null);
        }

        public SelectBindingViewModel(IViewFrame frame, object target, WizardConfigureElementVariableViewModel variableViewModel, string templateIdentifier, DirectionType directionType)
        : base(frame)
        {
            // Sets only display state and direction. The pins are built by
            // FillGridAndTreeItemsForWizard, which takes its own variable view model and template
            // identifier.
            this.frame = frame;
            this.TargetViewModel = target; 
            this.direction = directionType;
            this.ItemHeight = 20;
            this.BrowserItemsControlMode = BrowserItemsControlMode.Searching;
            this.IsExpandedPath = "IsExpanded";
            this.IsTreeViewAvailable = true;
        }

        protected void FillGridAndTreeItemsForWizard(WizardConfigureElementVariableViewModel variableViewModel, string templateIdentifier, string searchText)
        {
            // Builds pins from the wizard's compatible-pin entries instead of graph ports. Each
            // entry's Key is the full backslash-separated path and its last segment is shown as
            // the identifier, so "Area1\Pump\Speed" shows "Speed"; the entry's Value becomes the
            // type.
            this.Collection = new JaldeMex.ProcessExpert.Collections.ObservableCollection<CompatiblePin>();
            this.TreeItems = new JaldeMex.ProcessExpert.Collections.ObservableCollection<CompatiblePin>();
            // The root is named after the given template identifier and, unlike the graph root,
            // keeps CanSelected at its default.
            this.root = new CompatiblePin(this.frame) { Identifier = templateIdentifier, IsExpanded = true };
            this.TreeItems.Add(this.root);

            var compatiblePins = variableViewModel.WizardConfigureElementViewModel.GetCompatiblePins(this.direction);
            // Input and InOut dialogs list the pins as Out ports; every other direction lists them
            // as In ports.
            PortDirection pinDirection = this.direction == DirectionType.InOut || this.direction == DirectionType.Input ? PortDirection.Out : PortDirection.In;
            foreach (var pin in compatiblePins)
            {
                var compatiblePin = new CompatiblePin(this.frame)
                {
                    Identifier = pin.Key.Split('\\').LastOrDefault() ?? pin.Key,
                    FullPath = pin.Key,
                    Type = pin.Value,
                    CanSelected = true,
                    IsEnabled = true,
                    Direction = pinDirection,
                    Source = this
                };

                compatiblePin.FullPathWithoutIdentifier = this.GetPathByRemovingIdentifier(compatiblePin);
                this.Collection.Add(compatiblePin);
            }

            // Builds the tree under the root before the system parameters are placed at its top.
            BindingHelper.FillTreeItems(this.Collection, searchText, this.ensureExists, this.root);
            // System parameters are offered only for Input and InOut dialogs.
            if (this.direction == DirectionType.InOut || this.direction == DirectionType.Input)
            {
                this.AddSystemParameters(this.root);
            }

            // LINQ's OrderBy is stable, so the second sort by path keeps identifier order among
            // pins with the same path. Example: B\x, A\z, A\y become A\y, A\z, B\x.
            this.Collection = new ObservableCollection<CompatiblePin>(this.Collection.OrderBy(x => x.Identifier).OrderBy(x => x.FullPathWithoutIdentifier));
            this.RaiseViewModelPropertyChanged(nameof(this.TreeItems));
            this.RaiseViewModelPropertyChanged(nameof(this.Collection));
        }

        /// <summary>
        /// Puts the three system parameters, in list order, first among the root's children. A
        /// parameter already present in Collection is removed from Collection and from the root's
        /// children and then re-added, so it appears once. A missing one is created as an Out pin
        /// of type "Parameter" whose path is its own name.
        /// </summary>
        private void AddSystemParameters(CompatiblePin root)
        {
            var systemParameters = new List<string>()
            {
                "$Area",
                "$Description",
                "$InstanceID"
            };

            int index = 0;
            foreach (var systemParameter in systemParameters)
            {
                var pin = this.Collection.FirstOrDefault(x => x.Identifier.Equals(systemParameter));
                if (pin != null)
                {
                    this.Collection.Remove(pin);
                    root.TreeItems.Remove(pin);
                }
                else
                {
                    pin = new CompatiblePin(this.frame)
                    {
                        Identifier = systemParameter,
                        FullPath = systemParameter,
                        Type = "Parameter",
                        CanSelected = true,
                        IsEnabled = true,
                        Direction = PortDirection.Out,
                        Source = this
                    };

                    pin.FullPathWithoutIdentifier = this.GetPathByRemovingIdentifier(pin);
                }

                this.Collection.Add(pin);
                // index counts up from 0, so $Area, $Description and $InstanceID become the first
                // three children in that order.
                root.TreeItems.Insert(index, pin);
                pin.Parent = root;

                index++;
            }
        }

        /// <summary>
        /// Rebuilds the pins from graph ports. Every call creates new Collection, TreeItems and
        /// root objects, so pin state such as ticks is lost and ReloadItems must reapply it.
        /// </summary>
        private void FillGridAndTreeItems(IEnumerable<YPortBase> compatiblePorts, string searchText)
        {
            this.Collection = new JaldeMex.ProcessExpert.Collections.ObservableCollection<CompatiblePin>();
            this.TreeItems = new JaldeMex.ProcessExpert.Collections.ObservableCollection<CompatiblePin>();
            // The root carries the base template's identifier and cannot be ticked.
            this.root = new CompatiblePin(frame) { Identifier = this.Context.BaseTemplate.Identifier, CanSelected = false, IsExpanded = true };
            this.TreeItems.Add(this.root);

            foreach (var compatiblePort in compatiblePorts)
            {
                // Each port must be a YGraphItemBase whose view model is a ViewModelBase. The
                // model read here must be an Entity and IIdentifiable for the pin below.
                object entity = ((compatiblePort as YGraphItemBase).ViewModel as ViewModelBase).Model;
                // Ports whose model is an InputValue are left out of the list.
                if (entity is InputValue)
                {
                    continue;
                }

                // FullPath comes from the model's full identifier and is the key for both
                // filtering and remembering selections. ModelInfo is what CreateBinding binds to.
                var compatiblePin = new CompatiblePin(this.frame)
                {
                    Identifier = compatiblePort.Identifier,
                    FullPath = Helper.GetFullIdentifier(entity, (IIdentifiable)entity),
                    ModelInfo = (Entity)entity,
                    CanSelected = true,
                    IsEnabled = true,
                    Source = this,
                    Type = this.GetCategoryType(compatiblePort),
                    Direction = compatiblePort.Direction,
                    ExistingEdges = this.ExistingEdges,
                    TargetViewModel = this.TargetViewModel
                };

                // The path without its last segment, used as the primary sort key below.
                compatiblePin.FullPathWithoutIdentifier = this.GetPathByRemovingIdentifier(compatiblePin);
                this.Collection.Add(compatiblePin);
            }

            // The search text goes to the tree builder here; the flat list is filtered afterwards
            // by ReloadItems.
            BindingHelper.FillTreeItems(this.Collection, searchText, this.ensureExists, this.root);
            // Same stable two-step sort as the wizard path: by path, then by identifier within a
            // path.
            this.Collection = new ObservableCollection<CompatiblePin>(this.Collection.OrderBy(x => x.Identifier).OrderBy(x => x.FullPathWithoutIdentifier));
            this.RaiseViewModelPropertyChanged(nameof(this.TreeItems));
            this.RaiseViewModelPropertyChanged(nameof(this.Collection));
        }

        /// <summary>
        /// Names the kind of element that owns the port. DocumentOutlineViewModel classifies the
        /// owner's model type; elements, input values and interfaces get localized names, and any
        /// other category falls back to its enum name.
        /// </summary>
        private string GetCategoryType(YPortBase compatiblePort)
        {
            var sourceModel = (compatiblePort.Owner as YGraphItemBase).ViewModel as ViewModelBase;
            var category = DocumentOutlineViewModel.GetCategoryType(sourceModel.Model.GetType());
            string type = string.Empty;
            if( category == DocumentOutlineViewModel.CategoryType.Elements)
            {
                type = Strings.Element;
            }
            else if( category == DocumentOutlineViewModel.CategoryType.InputValues)
            {
                type = Strings.InputValue;
            }
            else if (category == DocumentOutlineViewModel.CategoryType.Interfaces)
            {
                type = Strings.Interface; 
            }
            else
            {
                type = category.ToString();
            }

            return type;
        }

        /// <summary>
        /// Strips the last backslash segment, so "A\B\Pump" gives "A\B". A path with no backslash,
        /// or whose only backslash is the first character, comes back whole; for example "\Pump"
        /// stays "\Pump".
        /// </summary>
        private string GetPathByRemovingIdentifier(CompatiblePin pin)
        {
            var index = pin.FullPath.LastIndexOf(@"\");
            string path = pin.FullPath;

            if (index > 0)
            {
                path = pin.FullPath.Substring(0, index);
            }

            return path;
        }

        /// <summary>
        /// Counts the target's existing connections on DefaultPort, picks the target's reference
        /// port for the direction, then adds every graph port that EdgeHelper says can connect to
        /// it.
        /// </summary>
        private List<YPortBase> GetCompatiblePorts(object target, DirectionType direction, IEnumerable<YPortBase> allPorts, IEnumerable<YEdgeBase> allEdges)
        {
            if (direction == DirectionType.Input)
            {
                // Input counts edges that end at DefaultPort and whose source has a concrete port.
                // Every other direction counts edges that leave DefaultPort and whose target has
                // one.
                this.ExistingEdges = allEdges.Where(edge => edge.TargetPort.PortTemplate == this.DefaultPort).Where(edge => edge.SourcePort.Port != null).Count();
            }
            else
            {
                this.ExistingEdges = allEdges.Where(edge => edge.SourcePort.PortTemplate == this.DefaultPort).Where(edge => edge.TargetPort.Port != null).Count();
            }

            var viewModel = target as ViewModelBase;
            object model = viewModel.Model;

            // Reference candidates are the target's own ports that have a concrete Port.
            var availablePorts = allPorts.Where(port => port.Port != null && (port as YGraphItemBase).ViewModel == target);
            YPortBase referencePort = null;
            // Input takes the first In port; every other direction takes the first Out port.
            if( this.direction == DirectionType.Input )
            {
                referencePort = availablePorts.FirstOrDefault(port => port.Direction == PortDirection.In);
            }
            else
            {
                referencePort = availablePorts.FirstOrDefault(port => port.Direction == PortDirection.Out);
            }

            // Exposed nested and extended port targets skip the scan and get the list as it
            // stands, which is empty on a fresh instance. Their edge count has already been set
            // above.
            if (target is GraphExposedNestedViewModel || target is GraphExtendedPortViewModel)
            {
                return this.compatiblePorts;
            }

            foreach (var port in allPorts)
            {
                if (this.compatiblePorts.Contains(port))
                {
                    continue;
                }

                // Each port not yet listed is tested against the reference port on the content
                // manager's canvas.
                if (EdgeHelper.CanConnectPorts((yWorks.Controls.CanvasControl)this.ContentManager.Canvas, referencePort, port, false))
                {
                    this.compatiblePorts.Add(port);
                }
            }

            return this.compatiblePorts;
        }

        public IEnumerable<CompatiblePin> SelectedItems
        {
            // Reads allItems once a filter has run, so ticked pins hidden by the filter still
            // count; before that it reads Collection. The query is lazy and is evaluated again on
            // each use.
            get { return (this.allItems ?? this.Collection).Where(item => item.IsPinSelected); }
        }

        /// <summary>
        /// Builds one binding per ticked pin that has a model and runs them all as a single
        /// CreateBindings command. The dialog is marked closable only from that command's
        /// completion callback.
        /// </summary>
        private void CreateBinding()
        {
            var sourceViewModel = this.Context.BindingSourceCached;
            // The cached source's model must implement IBindable, and so must each pin's
            // ModelInfo.
            IBindable bindingSource = (IBindable)sourceViewModel.Model;
            List<CreateBindingArgs> newBindings = new List<CreateBindingArgs>();
            foreach (var item in this.SelectedItems)
            {
                if (item == null || item.ModelInfo == null)
                {
                    continue;
                }

                this.Context.Graph.Factories.GetEntityViewModel(item.ModelInfo);
                // IsConnectorBinding applies to every binding in the batch.
                BindingType bindingType = this.IsConnectorBinding ? BindingType.Connector : BindingType.Standard;
                // In an Input dialog, a pin that is not an In port becomes the source and the
                // target becomes the destination. Every other case, including an In pin in an
                // Input dialog, binds from the target to the pin; for example, an Output dialog
                // with pin P ticked gives target to P.
                if (this.direction == DirectionType.Input && item.Direction != PortDirection.In)
                {
                    newBindings.Add(new CreateBindingArgs { Source = (IBindable)item.ModelInfo, Destination = bindingSource, BindingType = bindingType });
                }
                else
                {
                    newBindings.Add(new CreateBindingArgs { Source = bindingSource, Destination = (IBindable)item.ModelInfo, BindingType = bindingType });
                }
            }

            this.Context.Execute(
                new CreateBindings { Bindings = newBindings },
              (i, o) =>
              {
                  this.CloseDialog = true;
              });
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns one fixed help topic for any item, and CanHandle below accepts every
            // request.
            return new HelpContext("GT.CreateBindingDialog", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        private void CancelDialogCommnad()
        {
            // If any pin is ticked, hidden ones included, cancelling asks first and closes only on
            // Yes. With nothing ticked it closes at once.
            if (this.SelectedItems != null && this.SelectedItems.Any())
            {
                var result = this.DisplayConfirmation();
                this.CloseDialog = result == MessageBoxResult.Yes;
            }
            else
            {
                this.CloseDialog = true;
            }
        }

        private void CloseDialogCommand(CancellableRoutedEventArgs args)
        {
            // Handles the window's own close. A close already allowed by CloseDialog goes through;
            // otherwise a selection triggers the confirmation, and any answer but Yes cancels the
            // close. With no selection, Cancel is left as the event brought it.
            if (this.CloseDialog)
            {
                args.Cancel = false;
            }
            else
            {
                if (this.SelectedItems != null && this.SelectedItems.Any())
                {
                    var result = this.DisplayConfirmation();
                    if (result != MessageBoxResult.Yes)
                    {
                        this.CloseDialog = false;
                        args.Cancel = true;
                    }
                }
            }
        }

        protected virtual MessageBoxResult DisplayConfirmation()
        {
            // Virtual, so a subclass can replace the prompt. The question is tied to the editor's
            // Original object, offers Yes and No, and defaults to No.
            var dialogViewModel = new MessageDialog();
            dialogViewModel.AssociatedTargets = new List<object> { this.Context.Editor.Original };

            dialogViewModel.Title = TextResources.CreateBindings;
            dialogViewModel.CommandHeader = TextResources.LabelCancel;

            MessageBoxResult result = this.Context.ShowMessageBlockingAll(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.DiscardUpdateBinding),
                    dialogViewModel,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.No);
            return result;
        }
    }
}
