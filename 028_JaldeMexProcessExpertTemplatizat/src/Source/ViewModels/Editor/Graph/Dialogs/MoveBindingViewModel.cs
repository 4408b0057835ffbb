/*
 * Lets the user choose new endpoints for an existing graph binding and then applies the change.
 * The constructor finds every port that can connect to the binding's anchor port and builds two
 * views of them: a flat, sorted Collection of selectable pins and a tree under a root named after
 * the template. Setting CurrentSearchText updates the search history kept in shared persistence
 * and, after a short delay, rebuilds and filters both views. OK executes an UpdateBinding that
 * replaces either the Destination or the Source, depending on targetConnectorViewModel. Cancel and
 * window-close both go through CloseDialog and ask for confirmation while pins are selected.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Dialog;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.LocalizationResources;
using System.Windows;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Model;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using System.Windows.Controls;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Helpers;
using yWorks.Controls;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Dialogs
{
    /// <summary>
    /// Also serves as its own contextual help provider, answering every help request with one fixed
    /// help key.
    /// </summary>
    public class MoveBindingViewModel : ViewModelBase, IContextualHelpProvider
    {
        #region Fields

        protected ObservableCollection<CompatiblePin> treeItems;
        private RelayCommand okcommand;
        /// <summary>
        /// GetCompatiblePorts appends to this same list and returns it, so after construction the
        /// field and its result are one instance; RefreshSearchFilter reuses it instead of querying
        /// the graph again.
        /// </summary>
        internal List<YPortBase> compatiblePorts = new List<YPortBase>();
        /// <summary>
        /// Replaced with a new root pin on every call to FillGridAndTreeItems.
        /// </summary>
        private CompatiblePin root;
        private readonly IViewFrame frame;
        internal readonly DirectionType direction = DirectionType.Output;
        private BrowserItemsControlMode browserItemsControlMode;
        /// <summary>
        /// Persistence context under which search history is read and written; entries inside it
        /// are keyed by the uppercased first character of the query.
        /// </summary>
        private const string CreateBindingSearchHistoryContext = "UpdateBindingBrowser";
        private IEnumerable<string> searchHistoryResults;
        private bool isSearchHistoryVisible;
        private string selectedTextValue;
        /// <summary>
        /// Becomes true after OK, or after a confirmed or selection-free cancel; CloseDialogCommand
        /// then lets the window close without asking again.
        /// </summary>
        private bool closeDialog;
        /// <summary>
        /// Stays null unless the constructor's target argument is a GraphConnectorViewModel; its
        /// IsDestinationConnector flag decides which end of the binding is being moved.
        /// </summary>
        private GraphConnectorViewModel targetConnectorViewModel;
        /// <summary>
        /// Passed as is to BindingHelper.FillTreeItems on every tree rebuild.
        /// </summary>
        private Action<CompatiblePin, IEnumerable<string>, CompatiblePin> ensureExists;
        #endregion

        #region Properties

        /// <summary>
        /// Each read builds a new command instance, so views that cache the command and views that
        /// re-read it behave the same.
        /// </summary>
        public RelayCommand<CancellableRoutedEventArgs> CloseCommand
        {
            get
            {
                return new RelayCommand<CancellableRoutedEventArgs>((args) => CloseDialogCommand(args));
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(() => CancelDialogCommnad());
            }
        }

        /// <summary>
        /// Gets or sets the selection behaviour of the tree in the search column
        /// </summary>
        [RaisePropertyChanged]
        public BrowserItemsControlMode BrowserItemsControlMode
        {
            get
            {
                return this.browserItemsControlMode;
            }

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
        /// Gets the search text history results list
        /// </summary>
        [RaisePropertyChanged]
        public IEnumerable<string> SearchHistoryResults
        {
            get
            {
                return this.searchHistoryResults;
            }

            set
            {
                if (this.searchHistoryResults != value)
                {
                    this.searchHistoryResults = value;
                    this.RaiseViewModelPropertyChanged("SearchHistoryResults");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is search history visible
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSearchHistoryVisible
        {
            get
            {
                return this.isSearchHistoryVisible;
            }

            set
            {
                if (this.isSearchHistoryVisible != value)
                {
                    this.isSearchHistoryVisible = value;
                    this.RaiseViewModelPropertyChanged("IsSearchHistoryVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected search value text
        /// </summary>
        [RaisePropertyChanged]
        public string SelectedTextValue
        {
            get
            {
                return this.selectedTextValue;
            }

            set
            {
                if (this.selectedTextValue != value)
                {
                    this.selectedTextValue = value;
                    this.RaiseViewModelPropertyChanged("SelectedTextValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current search text
        /// </summary>
        public string CurrentSearchText
        {
            get
            {
                return this.currentSearchText;
            }

            set
            {
                bool showHistory = true;
                // History suggestions are suppressed once a history entry has been picked, so
                // choosing one does not reopen the list.
                if (!string.IsNullOrWhiteSpace(this.SelectedTextValue))
                {
                    showHistory = false;
                }

                // History runs first and synchronously; the list refresh below waits 200 ms before
                // it runs.
                this.GetAndUpdateRecentSearchHistory(value, showHistory);

                this.RefreshSearchFilter(value);
            }
        }

        /// <summary>
        /// Filters based on string and populates the tree nodes
        /// </summary>
        /// <param name="searchText">The string to be filtered</param>
        private async void RefreshSearchFilter(string searchText)
        {
            // Fast typing queues one delayed refresh per keystroke, and each refresh rebuilds the
            // lists using its own text.
            await Task.Delay(200);

            // Rebuilds both lists from the cached compatible ports, then keeps only pins whose
            // Identifier contains the text, ignoring case; for example "temp" keeps "Temperature".
            // An empty string keeps every pin, because IndexOf returns 0 for it.
            FillGridAndTreeItems(this.compatiblePorts, searchText);

            this.Collection = new ObservableCollection<CompatiblePin>(this.Collection.Where(port => port.Identifier.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0));
            this.RaiseViewModelPropertyChanged("Collection");
        }

        /// <summary>
        /// Gets the current search history and sets the properties
        /// </summary>
        /// <param name="queryValue">The string text</param>
        /// <param name="showHistory"> Indicates show or hide history. </param>
        private void GetAndUpdateRecentSearchHistory(string queryValue, bool showHistory)
        {
            string searchHistoryKeys = string.Empty;
            // The popup is hidden first, so an empty query or a query with no history leaves it
            // closed.
            this.IsSearchHistoryVisible = false;
            if (string.IsNullOrWhiteSpace(queryValue))
            {
                return;
            }

            // History is bucketed by first letter: typing "pump" reads the bucket stored under
            // "P".
            string queryValueFirstChar = queryValue[0].ToString().ToUpperInvariant();
            searchHistoryKeys = ClientContext.Instance.PersistenceStorageProvider.GetValue(PersistenceType.Shared, CreateBindingSearchHistoryContext, queryValueFirstChar);
            List<string> searchHistoryCollection = null;
            // Until stored history is found, the only suggestion is the typed text itself.
            this.SearchHistoryResults = new List<string> { queryValue };
            if (!string.IsNullOrWhiteSpace(searchHistoryKeys))
            {
                // The stored value is one comma-separated string of earlier queries, oldest first
                // as it is read here.
                searchHistoryCollection = searchHistoryKeys.Split(',').ToList();
                if (showHistory)
                {
                    List<string> searchHistoryResults = searchHistoryCollection.Where(x => x.StartsWith(queryValue, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    // Only the three newest matches are kept: with five matches the first two are
                    // removed, and the Reverse below then lists the most recent one first.
                    if (searchHistoryResults.Count > 3)
                    {
                        int difference = searchHistoryResults.Count - 3;
                        searchHistoryResults.RemoveRange(0, difference);
                    }

                    this.SearchHistoryResults = searchHistoryResults.Reverse<string>();
                    if (this.SearchHistoryResults != null && this.SearchHistoryResults.Any())
                    {
                        // The popup stays hidden when the only suggestion equals the typed text,
                        // since showing it would add nothing.
                        if (this.SearchHistoryResults.Count() != 1 ||
                            !string.Equals(queryValue, this.SearchHistoryResults.First(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            this.IsSearchHistoryVisible = true;
                        }
                    }
                }
            }

            // Saves the query together with the parsed bucket, which is still null when nothing
            // was stored or history was suppressed.
            ClientEssentials.UIFramework.Helpers.SearchHelper.SaveSearchTextToHistoryStorage(queryValue, searchHistoryCollection, CreateBindingSearchHistoryContext);
        }


        /// <summary>
        /// The setter is private and raises change notification only on a real change, so only this
        /// view model can request closing.
        /// </summary>
        public bool CloseDialog
        {
            get
            {
                return this.closeDialog;
            }

            private set
            {
                if (this.closeDialog != value)
                {
                    this.closeDialog = value;
                    this.RaiseViewModelPropertyChanged("CloseDialog");
                }
            }
        }
        /// <summary>
        /// Fixed at 20 by the constructor.
        /// </summary>
        public double ItemHeight { get; private set; }
        public string Title { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }

        /// <summary>
        /// Reads the frame's ContextInfo on every access, so it reflects whatever context the frame
        /// holds at the moment.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get { return (BaseTemplateEditorContext)((IContextProvider)frame).ContextInfo; }
        }

        private YGraphTemplatizationControl GraphControl
        {
            get { return (YGraphTemplatizationControl)((YDefaultGraphBinder)this.Context.Graph.Binder).BaseGraph; }
        }

        /// <summary>
        /// The as-cast yields null when the graph's content manager is some other type, and later
        /// member access then throws.
        /// </summary>
        private YTemplateContentManager ContentManager
        {
            get { return GraphControl.ContentManager as YTemplateContentManager; }
        }

        [RaisePropertyChanged]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public ObservableCollection<CompatiblePin> TreeItems
        {
            get { return this.treeItems; }
            protected set
            {
                if (this.treeItems != value)
                {
                    this.treeItems = value;
                    this.RaiseViewModelPropertyChanged("TreeItems");
                }
            }
        }

        private string currentSearchText = string.Empty;
        /// <summary>
        /// Flat list of pins. FillGridAndTreeItems and the search filter replace the instance
        /// instead of changing it, and SelectedItems always reads the current instance.
        /// </summary>
        public ObservableCollection<CompatiblePin> Collection
        {
            get;
            protected set;
        }


        public GraphBindingViewModel BindingViewModel
        {
            get;
            set;
        }
        /// <summary>
        /// Copied into each pin when the pins are built; the constructor does not set it, so it
        /// keeps its default unless assigned before a rebuild.
        /// </summary>
        public int ExistingEdges
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the binding view model, not the constructor's target argument; DisplayConfirmation
        /// casts it back to GraphBindingViewModel.
        /// </summary>
        public object TargetViewModel
        {
            get;
            set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Order matters here: frame must be assigned before ContentManager is read, because
        /// Context reads it, and targetConnectorViewModel must be set before GetCompatiblePorts,
        /// which uses it to pick the anchor side.
        /// </summary>
        public MoveBindingViewModel(IViewFrame frame, GraphBindingViewModel BindingViewModel, object target)
            : base(frame)
        {
            this.TargetViewModel = BindingViewModel;
            SourcePath = Helper.GetFullIdentifier(BindingViewModel.Source, (IIdentifiable)BindingViewModel.Source);
            DestinationPath = Helper.GetFullIdentifier(BindingViewModel.Destination, (IIdentifiable)BindingViewModel.Destination);
            Title = ProcessExpert.CommonResources.Resources.TextResources.SelectItemToMoveLink;
            this.frame = frame;
            this.ItemHeight = 20;
            BrowserItemsControlMode = BrowserItemsControlMode.SingleSelectandLazyLoader;

            var allPorts = this.ContentManager.Ports;

            var allEdges = this.ContentManager.Edges;

            if (target is GraphConnectorViewModel)
            {
                this.targetConnectorViewModel = target as GraphConnectorViewModel;
            }

            this.compatiblePorts = this.GetCompatiblePorts(BindingViewModel, DirectionType.Output, allPorts, allEdges);
            this.FillGridAndTreeItems(this.compatiblePorts, null);
            // Names the pin property ("IsExpanded") that the tree uses for expansion; the root pin
            // sets it to true.
            this.IsExpandedPath = "IsExpanded";
        }

        /// <summary>
        /// Builds fresh Collection and TreeItems instances, adds a non-selectable expanded root,
        /// creates one selectable pin per port whose model is not an InputValue, and lets
        /// BindingHelper arrange the pins under the root using searchText.
        /// </summary>
        private void FillGridAndTreeItems(IEnumerable<YPortBase> compatiblePorts, string searchText)
        {
            this.Collection = new ProcessExpert.Collections.ObservableCollection<CompatiblePin>();
            this.TreeItems = new ProcessExpert.Collections.ObservableCollection<CompatiblePin>();

            // The root only groups the tree; CanSelected false keeps it out of the selectable
            // results.
            root = new CompatiblePin(this.frame) { Identifier = this.Context.BaseTemplate.Identifier, CanSelected = false };
            root.IsExpanded = true;
            this.TreeItems.Add(root);
            foreach (YPortBase mvm in compatiblePorts)
            {
                var model = ((mvm.ViewModel) as ViewModelBase).Model;
                if (!(model is InputValue))
                {
                    CompatiblePin pin = new CompatiblePin(this.frame)
                    {
                        Identifier = mvm.Identifier,
                        FullPath = Helper.GetFullIdentifier(model, (IIdentifiable)model),
                        ModelInfo = (Entity)model,
                        CanSelected = true,
                        IsEnabled = true,
                        MoveBindingSource = this,
                        Type = this.GetCategoryType(mvm),
                        Direction = mvm.Direction,
                        ExistingEdges = this.ExistingEdges,
                        TargetViewModel = this.TargetViewModel
                    };

                    // Parent path used both for sorting and for grouping in the tree.
                    pin.FullPathWithoutIdentifier = this.GetPathByRemovingIdentifier(pin);
                    this.Collection.Add(pin);
                }
            }

            BindingHelper.FillTreeItems(this.Collection, searchText, this.ensureExists, root);
            // The second OrderBy becomes the main sort and, because LINQ ordering is stable, keeps
            // identifier order among pins with the same path: ("B\x","A\z","A\y") becomes
            // "A\y","A\z","B\x".
            this.Collection = new ObservableCollection<CompatiblePin>(this.Collection.OrderBy(x => x.Identifier).OrderBy(x => x.FullPathWithoutIdentifier));
            this.RaiseViewModelPropertyChanged("TreeItems");
            this.RaiseViewModelPropertyChanged("Collection");
        }

        /// <summary>
        /// Turns the category of the port owner's model type into a display string: three
        /// categories use localized strings and any other category shows its enum name.
        /// </summary>
        private string GetCategoryType(YPortBase compatiblePort)
        {
            var categoryType = DocumentOutlineViewModel.GetCategoryType(((compatiblePort.Owner).ViewModel as ViewModelBase).Model.GetType());
            string model = string.Empty;
            if (categoryType == DocumentOutlineViewModel.CategoryType.Elements)
            {
                model = Resources.Base.Strings.Element;
            }
            else if (categoryType == DocumentOutlineViewModel.CategoryType.InputValues)
            {
                model = Resources.Base.Strings.InputValue;
            }
            else if (categoryType == DocumentOutlineViewModel.CategoryType.Interfaces)
            {
                model = Resources.Base.Strings.Interface;
            }
            else
            {
                model = categoryType.ToString();
            }

            return model;
        }

        /// <summary>
        /// Cuts the path at its last backslash: "Tpl\Block\Out" becomes "Tpl\Block". A path without
        /// a backslash, or whose only backslash is the first character, is returned unchanged.
        /// </summary>
        private string GetPathByRemovingIdentifier(CompatiblePin pin)
        {
            int last = pin.FullPath.LastIndexOf("\\");
            var path = pin.FullPath;
            if (last > 0) path = pin.FullPath.Substring(0, last);
            return path;
        }

        DefaultPort _DefaultPort;
        public DefaultPort DefaultPort
        {
            set
            {
                _DefaultPort = value;
            }
            get
            {
                return _DefaultPort;
            }
        }

        /// <summary>
        /// The anchor is the binding's source container by default, or its destination when a
        /// non-destination connector was targeted. The first port on that container whose direction
        /// matches GetDirectionFromConnector becomes the start port, and every port that
        /// EdgeHelper.CanConnectPorts accepts is appended once. Without a start port the list comes
        /// back unchanged.
        /// </summary>
        private List<YPortBase> GetCompatiblePorts(
            object binding,
            DirectionType direction,
            IEnumerable<YPortBase> allPorts,
            IEnumerable<YEdgeBase> allEdges)
        {
            GraphBindingViewModel bindingViewModel = binding as GraphBindingViewModel;

            IPortContainer viewModel = bindingViewModel.SourceViewModel;
            if (this.targetConnectorViewModel != null && this.targetConnectorViewModel.IsDestinationConnector == false)
            {
                viewModel = bindingViewModel.DestinationViewModel;
            }

            var portToStartComputingTheCompatiblePortsFrom = allPorts.Where(port => (port.Port != null)
                                    && (port.ViewModel == viewModel)).FirstOrDefault(port => port.Direction == this.GetDirectionFromConnector(viewModel));

            if (portToStartComputingTheCompatiblePortsFrom != null)
            {
                var portViewModel = viewModel as ViewModelBase;
                var model = portViewModel.Model;

                foreach (YPortBase port in allPorts)
                {
                    // The Contains check prevents duplicates if this method runs again against an
                    // already filled list.
                    if (!compatiblePorts.Contains(port))
                    {
                        if (EdgeHelper.CanConnectPorts(ContentManager.Canvas, portToStartComputingTheCompatiblePortsFrom, port, true))
                        {
                            compatiblePorts.Add(port);
                        }
                    }
                }
            }
            return compatiblePorts;
        }

        /// <summary>
        /// Parameter containers always anchor on their output port. Other containers are read
        /// through dynamic, so the runtime type must expose LeftConnectorGroup. Input is chosen
        /// only when that group holds a connector whose source and destination full paths both
        /// equal the targeted connector's; every other case falls back to Output.
        /// </summary>
        private PortDirection GetDirectionFromConnector(IPortContainer portContainer)
        {
            PortDirection portDirection;
            if (portContainer is GraphParameterViewModel)
            {
                portDirection = PortDirection.Output;
            }
            else
            {
                var connectorGroup = ((dynamic)portContainer).LeftConnectorGroup;
                if (connectorGroup != null && targetConnectorViewModel != null)
                {
                    ObservableCollection<GraphConnectorViewModel> connectorGroupBindings = connectorGroup.ConnectorGroupBindings as ObservableCollection<GraphConnectorViewModel>;
                    if (connectorGroupBindings.Count(connector => connector.SourceFullPath == targetConnectorViewModel.SourceFullPath && connector.DestinationFullPath == targetConnectorViewModel.DestinationFullPath) > 0)
                    {
                        portDirection = PortDirection.Input;
                    }
                    else
                    {
                        portDirection = PortDirection.Output;
                    }
                }
                else
                {
                    portDirection = PortDirection.Output;
                }
            }
            return portDirection;
        }
        private string isExpandedPath;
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
        /// Evaluated lazily, so each enumeration reflects the current Collection and the pins'
        /// present selection flags.
        /// </summary>
        public IEnumerable<CompatiblePin> SelectedItems
        {
            get
            {
                return this.Collection.Where(item => item.IsMoveBindingPinSelected);
            }
        }

        /// <summary>
        /// Created once and cached. It can run only when at least one selected pin carries a
        /// ModelInfo, since MoveBinding passes those models on.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                okcommand = okcommand ?? new RelayCommand(new Action(this.MoveBinding), () =>
                {
                    return this.SelectedItems != null && this.SelectedItems.Any()
                    && this.SelectedItems.Where(item => (item != null && item.ModelInfo != null)).Count() > 0;
                });
                return okcommand;
            }
        }

        /// <summary>
        /// Every selected pin's model becomes the new endpoint list: Destination when no connector
        /// was targeted or a destination connector was, Source otherwise. CloseDialog is set before
        /// the command runs, so the close that follows is not asked to confirm.
        /// </summary>
        private void MoveBinding()
        {
            var firstcompatiblePin = this.SelectedItems.First();
            Entity entity = (this.TargetViewModel as IViewModel).Model as Entity;
            this.CloseDialog = true;

            if (this.targetConnectorViewModel == null || this.targetConnectorViewModel.IsDestinationConnector)
            {
                this.Context.Execute(new UpdateBinding
                {
                    Binding = entity as Binding,
                    Destination = this.SelectedItems.Select(x => x.ModelInfo as IBindable).ToList()
                });
            }
            else
            {
                this.Context.Execute(new UpdateBinding
                {
                    Binding = entity as Binding,
                    Source = this.SelectedItems.Select(x => x.ModelInfo as IBindable).ToList()
                });
            }
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same help key regardless of the item or how help was invoked.
            return new HelpContext("GT.CreateBindingDialog", false);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// With pins selected, closing needs a Yes in the confirmation; No leaves CloseDialog as it
        /// was. With nothing selected the dialog closes at once.
        /// </summary>
        private void CancelDialogCommnad()
        {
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
        /// <summary>
        /// A close already requested by CloseDialog goes through. Otherwise the user is asked only
        /// when pins are selected, and any answer but Yes cancels the close; with no selection args
        /// is left untouched.
        /// </summary>
        private void CloseDialogCommand(CancellableRoutedEventArgs args)
        {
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

        /// <summary>
        /// Shows a blocking Yes/No question tied to the binding's model, with No as the default
        /// answer, so dismissing it keeps the dialog open.
        /// </summary>
        private MessageBoxResult DisplayConfirmation()
        {
            MessageDialog commandHandler = new MessageDialog();
            commandHandler.AssociatedTargets = new List<Object> { ((GraphBindingViewModel)this.TargetViewModel).Model };
            commandHandler.Title = ProcessExpert.CommonResources.Resources.TextResources.MoveBinding;
            commandHandler.CommandHeader = ProcessExpert.CommonResources.Resources.TextResources.LabelCancel;
            return this.Context.ShowMessageBlockingAll(string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.DiscardUpdateBinding), commandHandler, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
        }
        #endregion
    }
}
