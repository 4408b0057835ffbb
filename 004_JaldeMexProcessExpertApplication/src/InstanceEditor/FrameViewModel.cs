/*
 * View model for an editor that loads one application instance, lets the user filter and group its
 * parameters in a grid, and saves or discards the changes. Loading runs a GetInstanceForEdition
 * query through the owner's domain object service and wraps the result in a single
 * InstanceViewModel held in Elements. Edit mode starts an editing session first; saving commits
 * that session on a background worker and then starts a new one, and closing rolls the session
 * back unless the close is cancelled. When committed changes touch an instance that is assigned or
 * linked, closing passes the affected editors to the project manager extension.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Branding.Constants;
using JaldeMex.ProcessExpert.Templatization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using res = JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.ComponentModel.Composition.Hosting;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using RelayCommand = JaldeMex.ProcessExpert.Utilities.MVVM.RelayCommand;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.ViewModels;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    /// <summary>
    /// Acts as the editor's frame content and also answers contextual help and drag-and-drop
    /// requests for the frame, where drops are always refused. InitializeComponents must run before
    /// the editor closes so that the closing handler is attached.
    /// </summary>
    public class FrameViewModel : BaseEditorViewModel, IContextualHelpProvider, CommonDragDropServices.IDropHandler, CommonDragDropServices.IDropTarget, CommonDragDropServices.IFeedbackProvider
    {
        #region "Private Variables"
        private string elementPath;
        private string tooltipForParameter;
        private bool IsshowChildParameters;
        /// <summary>
        /// Keys of linked and assigned instances, captured once in the constructor; the closing
        /// handler uses them to decide whether other editors need to be told about committed
        /// changes.
        /// </summary>
        private List<long> linkedInstances = new List<long>();
        private bool sessionLoad;
        private BaseItemViewModel selectedElementItem;
        private ObservableCollection<FilterItemViewModel> filterItems;
        /// <summary>
        /// The instance being edited; every query, command, message and title in this class is
        /// built from it.
        /// </summary>
        private readonly ApplicationInstance applicationInstance;
        private bool instanceModified;
        /// <summary>
        /// True while SaveAndContinue's background commit runs; it backs SaveInProgress, and a
        /// close attempted while it is set is cancelled.
        /// </summary>
        private bool saveButtonSelected;
        /// <summary>
        /// Number of active grid groupings; it starts at 2 for composite templates and at 1
        /// otherwise, and moves up or down by one as the user groups or ungroups.
        /// </summary>
        private int groupCount;
        private bool iselementPathColumnVisible;
        private bool iscompositeInstance;
        private bool isgroupPanelTextVisible = true;
        private bool isnameColumnVisible;
        private bool isresolvedValueColumnVisible;
        private bool lockedForView;
        private bool isfilterPopupOpen;
        private bool isfilterFillVisible;
        private bool elementsLoaded;
        private RelayCommand<string> contextMenuNameClick;
        private string domainIdentifier;
        private string domainIdentifierToolTip;
        #endregion

        #region "Public Properties, etc."

        /// <summary>
        /// Full path of Element
        /// </summary>
        public string ElementPath
        {
            get { return elementPath; }
        }

        /// <summary>
        /// Prefix for ToolTipForParameter; the selected item's identifier or dotted path is
        /// appended directly to it.
        /// </summary>
        public static readonly string ParameterToolTip = ApplicationTextResources.ToolTipParameter;

        /// <summary>
        /// JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor.FrameViewModel.ToolTipForParameter
        /// is the tooltip shown for the instance editor window displaying the selected
        /// path tooltip is preceded with parameter tooltip.Example Parameter: Area.SubArea.PreferredBalace
        /// </summary>
        public string ToolTipForParameter
        {
            get
            {
                return tooltipForParameter;
            }

            set
            {
                tooltipForParameter = value;
                RaiseViewModelPropertyChanged(() => ToolTipForParameter);
            }
        }

        /// <summary>
        /// Filter items
        /// </summary>
        public ObservableCollection<FilterItemViewModel> FilterItems
        {
            get
            {
                // Builds the three filter items only on first access, always in the order
                // Editable, Modified, ShowChildParameters; UnRegisterFilterItemEvents detaches
                // handlers by these indices, so the order must not change.
                if (filterItems == null)
                {
                    filterItems = new ObservableCollection<FilterItemViewModel>();
                    // Editable starts selected, which is why the constructor sets
                    // IsFilterFillVisible to true.
                    var editableFilterItem = new FilterItemViewModel { FilterItem = ParameterFilterItem.Editable, ToolTip = ApplicationTextResources.Editable, Description = ParameterFilterItem.Editable.ToString(), IsSelected = true };
                    editableFilterItem.PropertyChanged += ParameterFilterChecked;

                    var modifiedFilterItem = new FilterItemViewModel { FilterItem = ParameterFilterItem.Modified, ToolTip = ApplicationTextResources.Modified, Description = ParameterFilterItem.Modified.ToString() };
                    modifiedFilterItem.PropertyChanged += ParameterFilterChecked;

                    var showChildParametersFilterItem = new FilterItemViewModel
                                                        {
                                                            FilterItem = ParameterFilterItem.ShowChildParameters,
                                                            ToolTip = ApplicationTextResources.ShowChildParameters,
                                                            Description = ApplicationTextResources.ShowChildParametersDes
                                                        };

                    showChildParametersFilterItem.PropertyChanged += ParameterFilterChecked;
                    // This item has a second handler that mirrors its IsSelected value into
                    // IsShowChildParameters.
                    showChildParametersFilterItem.PropertyChanged += ShowChildParametersFilterPropertyChanged;

                    filterItems.Add(editableFilterItem);
                    filterItems.Add(modifiedFilterItem);
                    filterItems.Add(showChildParametersFilterItem);
                }

                return filterItems;
            }
        }

        public override IEnumerable<IClientExtension> Extensions()
        {
            var clientExtension = new List<IClientExtension>();
            // Keeps the base extensions and adds any host extensions whose stage is
            // "Templatization" and whose frame content type is GraphicDesign.
            clientExtension.AddRange(base.Extensions());

            IEnumerable<IClientExtension> extensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
                (IMetaExtension e) => { return e.Stage == "Templatization" && e.FrameContentType == typeof(GraphicDesign); });
            clientExtension.AddRange(extensions);
            return clientExtension;
        }

        /// <summary>
        /// Method called by the View Command for Command bar item Invalid Instances
        /// </summary>
        private void InvalidInstanceInvoke()
        {
            // Opens the invalid-instances dialog for this instance, with the owning frame as
            // parent.
            InvalidInstanceDialog.OpenDialogWithData(applicationInstance, Owner);
        }

        #endregion

        #region "Helper Methods"

        #region "Grid Group by Mehhods"

        /// <summary>
        /// Sets up the properties
        /// </summary>
        /// <param name="param">Event properties</param>
        private void SetProperties(object param)
        {
            var eventArgs = param as GridViewGroupedEventArgs;
            // Ignores calls with no grouping arguments or no descriptor, so the command can be
            // raised with any parameter.
            if (eventArgs == null || eventArgs.GroupDescriptor == null)
            {
                return;
            }

            // Grouping by a column hides that column, counts one more group and clears the group's
            // sort direction; ungrouping shows the column again and counts one less. Example: a
            // composite instance starts at 2, and after two ungroup actions GroupCount is 0, which
            // hides the group panel text.
            ColumnGroupDescriptor groupDescriptor = (ColumnGroupDescriptor)eventArgs.GroupDescriptor;
            if (eventArgs.Action == GroupingEventAction.Grouped)
            {
                groupDescriptor.Column.IsVisible = false;
                GroupCount++;
                groupDescriptor.SortDirection = null;
            }
            else
            {
                if (eventArgs.Action == GroupingEventAction.Ungrouped)
                {
                    groupDescriptor.Column.IsVisible = true;
                    GroupCount--;
                }
            }
        }
        #endregion

        #region "Context Menu Command"

        /// <summary>
        /// Sets the column visibility.
        /// </summary>
        /// <param name="param"></param>
        private void SetColumnVisibility(object param)
        {
            // The parameter is the clicked header text and is compared with the localized column
            // captions; only the matching column's visibility is toggled and the other keeps its
            // value. A null parameter would throw at ToString.
            IsNameColumnVisible = param.ToString().Equals(TextResources.SWName) ? !IsNameColumnVisible : IsNameColumnVisible;
            IsResolvedValueColumnVisible = param.ToString().Equals(ApplicationTextResources.ResolvedValueColumnHeader) ? !IsResolvedValueColumnVisible : IsResolvedValueColumnVisible;
        }
        #endregion

        #region "Filter Command"

        /// <summary>
        /// Default Filter Setting
        /// </summary>
        /// <param name="e">Event details</param>
        private void DefaultFilterSettings(RoutedEventArgs e)
        {
            // Restores the default filter state of Editable on and Modified and
            // ShowChildParameters off. Each change raises the items' handlers, so the fill
            // indicator and IsShowChildParameters update as the loop runs.
            foreach (FilterItemViewModel filterItem in FilterItems)
            {
                if (filterItem.FilterItem == ParameterFilterItem.Editable && !filterItem.IsSelected)
                {
                    filterItem.IsSelected = true;
                }
                else if (filterItem.FilterItem == ParameterFilterItem.Modified && filterItem.IsSelected)
                {
                    filterItem.IsSelected = false;
                }
                else if (filterItem.FilterItem == ParameterFilterItem.ShowChildParameters && filterItem.IsSelected)
                {
                    filterItem.IsSelected = false;
                }
            }

            IsFilterPopupOpen = false;
        }

        /// <summary>
        /// Clears Filter Settings
        /// </summary>
        /// <param name="e">Event details</param>
        private void ClearFilterSettings(RoutedEventArgs e)
        {
            // Deselects every filter item; the handlers then set IsFilterFillVisible to false and
            // IsShowChildParameters to false.
            foreach (FilterItemViewModel filterItem in FilterItems)
            {
                filterItem.IsSelected = false;
            }

            IsFilterPopupOpen = false;
        }

        /// <summary>
        /// Closes the filter popup.
        /// </summary>
        /// <param name="e">Event details</param>
        private void CloseFilterPopup(RoutedEventArgs e)
        {
            IsFilterPopupOpen = false;
        }

        #endregion

        #region "Save Methods"

        /// <summary>
        /// Updates the title on instance modified property change.
        /// </summary>
        private void UpdateTitleOnInstanceModifiedChange()
        {
            // Appends "*" to the identifier of the first element while there are unsaved changes,
            // so "Pump01" becomes "Pump01*". Elements must already hold an item, because First
            // throws on a null or empty collection.
            Title = InstanceModified ? string.Format(CultureInfo.CurrentUICulture, "{0}{1}", Elements.First().Identifier, "*") : Elements.First().Identifier;
        }

        #endregion

        #endregion

        #region "Bound Properties"

        [RaisePropertyChanged]
        public bool SessionLoad
        {
            get
            {
                return sessionLoad;
            }

            set
            {
                // Raises the notification only on a real change; ReloadSession sets this to true
                // before resending updates and back to false when the invocation completes.
                if (sessionLoad != value)
                {
                    this.sessionLoad = value;
                    RaiseViewModelPropertyChanged("SessionLoad");
                }
            }
        }
        #endregion

        #region "Properties" 
        /// <summary>
        /// Gets the update arguments.
        /// </summary>
        /// <value>
        /// The update arguments.
        /// </value>
        public List<UpdateArgs> UpdateArguments { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [save in progress].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [save in progress]; otherwise, <c>false</c>.
        /// </value>
        public bool SaveInProgress
        {
            get
            {
                // Reports the same flag that SaveAndContinue sets before the background commit and
                // clears inside the worker.
                return saveButtonSelected;
            }
        }

        /// <summary>
        /// Gets the Parent Frame
        /// </summary>
        public IViewFrame ParentFrame
        {
            get;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the FrameViewModel class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="parentFrame">parent frame for this ViewModel</param>
        public FrameViewModel(ApplicationInstance instance, IViewFrame parentFrame)
        {
            // Matches the initial Editable selection, so the filter fill is shown before any
            // filter item changes.
            IsFilterFillVisible = true;
            this.applicationInstance = instance;
            ParentFrame = parentFrame;
            GroupCommand = new RelayCommand<GridViewGroupedEventArgs>(SetProperties);
            ClosePopup = new RelayCommand<RoutedEventArgs>(CloseFilterPopup);
            DefaultFilter = new RelayCommand<RoutedEventArgs>(DefaultFilterSettings);
            ClearFilter = new RelayCommand<RoutedEventArgs>(ClearFilterSettings);

            UpdateArguments = new List<UpdateArgs>();
            // A Composite template gets one more default grouping, which is why GroupCount starts
            // at 2 instead of 1.
            IsCompositeInstance = instance.Template is Composite;
            GroupCount = IsCompositeInstance ? 2 : 1;

            //Get linked and assigned instances
            linkedInstances = ApplicationUtilities.GetLinkedAndAssignedInstances(applicationInstance);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FrameViewModel"/> is edited.
        /// </summary>
        /// <value>
        /// <c>true</c> if edited; otherwise, <c>false</c>.
        /// </value>
        public bool InstanceModified
        {
            get
            {
                return this.instanceModified;
            }

            set
            {
                // Runs only when the value actually changes. It also sets the base
                // IsUnsavedChanges flag and refreshes the title, so setting it before Elements is
                // loaded would fail in UpdateTitleOnInstanceModifiedChange.
                if (this.instanceModified != value)
                {
                    this.IsUnsavedChanges = value;
                    this.instanceModified = value;
                    RaiseViewModelPropertyChanged(() => InstanceModified);
                    UpdateTitleOnInstanceModifiedChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the group count.
        /// </summary>
        /// <value>
        /// The group count.
        /// </value>
        public int GroupCount
        {
            get
            {
                return groupCount;
            }

            set
            {
                groupCount = value;
                // Group panel text is shown while at least one grouping is active and hidden at
                // zero. No change notification is raised for GroupCount itself.
                IsGroupPanelTextVisible = groupCount == 0 ? false : true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Is element path column visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is element path column visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsElementPathColumnVisible
        {
            get
            {
                return iselementPathColumnVisible;
            }

            set
            {
                iselementPathColumnVisible = value;
                RaiseViewModelPropertyChanged(() => IsElementPathColumnVisible);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Is composite instance].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is composite instance]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompositeInstance
        {
            get
            {
                return iscompositeInstance;
            }

            set
            {
                iscompositeInstance = value;
                RaiseViewModelPropertyChanged(() => IsCompositeInstance);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [group panel text is visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [group panel text is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsGroupPanelTextVisible
        {
            get
            {
                return isgroupPanelTextVisible;
            }

            set
            {
                isgroupPanelTextVisible = value;
                RaiseViewModelPropertyChanged(() => IsGroupPanelTextVisible);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [name column is visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [name column is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsNameColumnVisible
        {
            get
            {
                return isnameColumnVisible;
            }

            set
            {
                isnameColumnVisible = value;
                RaiseViewModelPropertyChanged(() => IsNameColumnVisible);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [resolved value column is visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [resolved value column is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsResolvedValueColumnVisible
        {
            get
            {
                return isresolvedValueColumnVisible;
            }

            set
            {
                isresolvedValueColumnVisible = value;
                RaiseViewModelPropertyChanged(() => IsResolvedValueColumnVisible);
            }
        }

        /// <summary>
        /// Gets or sets the elements.
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        public ObservableCollection<InstanceViewModel> Elements { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [Is locked for view].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is locked for view]; otherwise, <c>false</c>.
        /// </value>
        public bool LockedForView
        {
            get
            {
                return lockedForView;
            }

            set
            {
                if (lockedForView != value)
                {
                    this.lockedForView = value;
                    RaiseViewModelPropertyChanged(() => LockedForView);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [Is Filter PopupOpen].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is Filter PopupOpen]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilterPopupOpen
        {
            get
            {
                return isfilterPopupOpen;
            }

            set
            {
                isfilterPopupOpen = value;
                RaiseViewModelPropertyChanged(() => IsFilterPopupOpen);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [Is Filter Fill Visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is Filter Fill]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFilterFillVisible
        {
            get
            {
                return isfilterFillVisible;
            }

            set
            {
                isfilterFillVisible = value;
                RaiseViewModelPropertyChanged(() => IsFilterFillVisible);
            }
        }

        /// <summary>
        /// Gets a value indicating if the instance is load by Grid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if ElementsLoaded; otherwise, <c>false</c>.
        /// </value>
        public bool ElementsLoaded
        {
            get
            {
                return elementsLoaded;
            }

            set
            {
                // Each assignment rebuilds the header identifier and tooltip; LoadInstance sets
                // this after Elements is filled, so the tooltip branch that needs Elements can
                // run.
                elementsLoaded = value;
                ConstructDomainIdentifierWithToolTip(applicationInstance);
                RaiseViewModelPropertyChanged(() => ElementsLoaded);
            }
        }

        /// <summary>
        /// Gets SaveInstanceCommand.
        /// </summary>
        public RelayCommand SaveInstanceCommand
        {
            get
            {
                // Each read returns a new command bound to CommitInstance.
                return new RelayCommand(CommitInstance);
            }
        }

        /// <summary>
        /// Gets InvalidDialogPopup.
        /// </summary>
        public RelayCommand InvalidDialogPopup
        {
            get
            {
                return new RelayCommand(InvalidInstanceInvoke);
            }
        }

        /// <summary>
        /// Gets, a value indicating if presently panel additionally show all child element parameters.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is show child parameters]; otherwise, <c>false</c>.
        /// </value>
        public bool IsShowChildParameters
        {
            get
            {
                return IsshowChildParameters;
            }

            set
            {
                // Also pushes the new value to the current selection so that its child parameters
                // load or unload at once.
                IsshowChildParameters = value;
                RaiseViewModelPropertyChanged(() => IsShowChildParameters);
                if (SelectedElementItem != null)
                {
                    SelectedElementItem.LoadChildParameters = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected element item.
        /// </summary>
        /// <value>
        /// The selected element item.
        /// </value>
        public BaseItemViewModel SelectedElementItem
        {
            get
            {
                return selectedElementItem;
            }

            set
            {
                // A null selection is ignored and the previous item stays selected.
                if (value != null)
                {
                    if (selectedElementItem != null)
                    {
                        // Only one item is marked selected at a time: the previous one is cleared
                        // before the new one is set.
                        selectedElementItem.IsSelected = false;
                    }

                    selectedElementItem = value;
                    selectedElementItem.IsSelected = true;
                    // The new selection inherits the current show-child-parameters choice.
                    selectedElementItem.LoadChildParameters = IsShowChildParameters;
                    // InstanceViewModel is checked first and uses its identifier; an
                    // ElementViewModel uses its full path with '|' turned into '.', so
                    // "Area|SubArea|Balance" is shown as "Area.SubArea.Balance". Only the
                    // ElementViewModel branch stores elementPath and raises the
                    // SelectedElementItem notification.
                    if (selectedElementItem is InstanceViewModel)
                    {
                        ToolTipForParameter = ParameterToolTip + selectedElementItem.Identifier;
                    }
                    else
                    {
                        if (selectedElementItem is ElementViewModel)
                        {
                            elementPath = ((ElementViewModel)selectedElementItem).ElementFullPath;
                            ToolTipForParameter = ParameterToolTip + elementPath.Replace('|', '.');
                            RaiseViewModelPropertyChanged(() => SelectedElementItem);
                        }
                    }
                }
            }
        }

        #region "Grid Properties"

        /// <summary>
        /// Gets or sets the group command.
        /// </summary>
        /// <value>
        /// The group command.
        /// </value>
        public RelayCommand<GridViewGroupedEventArgs> GroupCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the grid view loaded command.
        /// </summary>
        /// <value>
        /// The grid view loaded command.
        /// </value>
        public RelayCommand<RoutedEventArgs> GridViewLoadedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the context menu name click.
        /// </summary>
        /// <value>
        /// The context menu name click.
        /// </value>
        public RelayCommand<string> ContextMenuNameClick
        {
            get
            {
                // Created once on first read and reused afterwards.
                contextMenuNameClick = contextMenuNameClick ?? new RelayCommand<string>(SetColumnVisibility);
                return contextMenuNameClick;
            }
        }

        private void ParameterFilterChecked(object sender, PropertyChangedEventArgs e)
        {
            // Raised for any property change on any filter item; the fill indicator is shown while
            // at least one filter is selected.
            IsFilterFillVisible = FilterItems.Any(filterItem => filterItem.IsSelected);
        }

        private void ShowChildParametersFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var showChildParameterFilter = sender as FilterItemViewModel;
            // A sender that is not a FilterItemViewModel, or that is deselected, turns child
            // parameters off.
            if (showChildParameterFilter != null && showChildParameterFilter.IsSelected)
            {
                IsShowChildParameters = true;
            }
            else
            {
                IsShowChildParameters = false;
            }
        }

        /// <summary>
        /// Gets or sets the close popup.
        /// </summary>
        /// <value>
        /// The close popup.
        /// </value>
        public RelayCommand<RoutedEventArgs> ClosePopup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default filter.
        /// </summary>
        /// <value>
        /// The default filter.
        /// </value>
        public RelayCommand<RoutedEventArgs> DefaultFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the clear filter.
        /// </summary>
        /// <value>
        /// The clear filter.
        /// </value>
        public RelayCommand<RoutedEventArgs> ClearFilter
        {
            get;
            set;
        }
        #endregion

        #region "Header Bar Property"

        [RaisePropertyChanged]
        public string DomainIdentifier
        {
            get
            {
                return this.domainIdentifier;
            }

            private set
            {
                // Skips the notification when the text is unchanged; values come only from
                // ConstructDomainIdentifierWithToolTip.
                if (this.domainIdentifier == value)
                {
                    return;
                }

                this.domainIdentifier = value;
                RaiseViewModelPropertyChanged("DomainIdentifier");
            }
        }

        [RaisePropertyChanged]
        public string DomainIdentifierToolTip
        {
            get
            {
                return this.domainIdentifierToolTip;
            }

            private set
            {
                if (this.domainIdentifierToolTip == value)
                {
                    return;
                }

                this.domainIdentifierToolTip = value;
                RaiseViewModelPropertyChanged("DomainIdentifierToolTip");
            }
        }
        #endregion

        #region "View Model Overrides"

        /// <summary>
        /// Overriding the InitializeComponents.
        /// </summary>
        public override void InitializeComponents()
        {
            base.InitializeComponents();
            // Paired with the detach in CleanUpmanagedResources; InstanceEditorClosing needs this
            // subscription to prompt, roll back and notify on close.
            Owner.Closing += InstanceEditorClosing;
        }

        /// <summary>
        ///  Asynchronously loads data into this view model.
        /// </summary>
        public void LoadInstanceEditorInReadOnlyMode()
        {
            // Loads without starting an editing session. The closing handler still calls
            // RollbackEditingSession when the close is not cancelled.
            LoadInstance();
        }

        /// <summary>
        /// Asynchronously loads data into this view model.
        /// </summary>
        public void LoadInstanceEditorInEditMode()
        {
            // The session has to exist before the load so that later edits and
            // CommitEditingSession apply to it.
            Owner.DomainObjectService.StartEditingSession();
            LoadInstance();
        }

        /// <summary>
        /// Calls the command restore parameters.
        /// </summary>
        public void ReloadSession()
        {
            SessionLoad = true;
            // Drops the most recent update and resends all the remaining ones as one
            // multiple-update command through the editor trigger. The list must hold at least one
            // entry, because RemoveAt(-1) throws.
            UpdateArguments.RemoveAt(UpdateArguments.Count - 1);
            UpdateMultipleArgs arg = new UpdateMultipleArgs { UpdateArguments = UpdateArguments };
            ServiceInvocation invocation = (ServiceInvocation)Owner.DomainObjectService.TryExecuteCommandUsingTrigger(applicationInstance, CommandTriggers.Editor, arg, CommandInvokingEnvironments.Client);
            // SessionLoad is cleared only when the invocation completes, so it covers the whole
            // reapply.
            invocation.ProceedWith(() =>
            {
                SessionLoad = false;
            });
        }

        /// <summary>
        /// Asynchronously loads data into this frame.
        /// </summary>
        public override void LoadDataContext()
        {
            // The frame root is set to the instance and the entity to the system found for the
            // owner, and both must be set before the title text is built from EntityIdentifier.
            SetFrameContentRoot(applicationInstance);
            SetFrameEntity(CommonHelper.FindSystem(Owner));
            UpdateTitleBarText();
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Handlers are detached before base cleanup so that filter items and the owner no
            // longer call into this view model.
            UnRegisterFilterItemEvents();
            Owner.Closing -= InstanceEditorClosing;
            base.CleanUpmanagedResources();
        }

        private void UnRegisterFilterItemEvents()
        {
            // Reading FilterItems creates and subscribes the items if they did not exist yet; the
            // indices follow the fixed creation order.
            if (FilterItems != null)
            {
                FilterItems[0].PropertyChanged -= ParameterFilterChecked;
                FilterItems[1].PropertyChanged -= ParameterFilterChecked;
                FilterItems[2].PropertyChanged -= ParameterFilterChecked;
                FilterItems[2].PropertyChanged -= ShowChildParametersFilterPropertyChanged;
            }
        }

        #endregion

        #region "common events and method calls"

        /// <summary>
        /// Call the query to load instance
        /// </summary>
        private void LoadInstance()
        {
            var service = this.Owner.DomainObjectService;
            var query = new GetInstanceForEdition { Target = this.applicationInstance };
            ((ServiceInvocation)service.ExecuteQuery(query)).ProceedWith(res =>
            {
                // Any result that is not a successful ResultObject of ApplicationInstance leads to
                // a blocking error message, and Elements keeps its previous value.
                var result = res as ResultObject<JaldeMex.ProcessExpert.Application.ApplicationInstance>;
                if (result != null && result.IsSuccess)
                {
                    // Elements always holds exactly one root view model built by the factory for
                    // the loaded instance; other members use Elements[0] as that root.
                    Elements = new ObservableCollection<InstanceViewModel> { (InstanceViewModel)ViewModelFactory.CreateViewModel(result.Result, this.Owner) };
                    RaiseViewModelPropertyChanged(() => Elements);
                    ElementsLoaded = true;
                    // Signals the end of loading only on success, after ElementsLoaded has rebuilt
                    // the header.
                    LoadDataContextFinished();
                }
                else
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, ApplicationTextResources.InstanceEditorLoadException, ApplicationTextResources.InstanceEditorHeader, "Application", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// Call Command to commit instance
        /// </summary>
        private void CommitInstance()
        {
            // Does nothing unless the editor has flagged changes.
            if (!InstanceModified)
            {
                return;
            }

            bool isModified;
            // The return value decides whether anything is saved; the out flag only picks the
            // extra text in the confirmation message.
            if (Elements[0].IsInstanceModified(out isModified))
            {
                // A usage count above zero counts as assigned; only then is the user asked to
                // confirm, with a Yes/No dialog defaulting to No.
                bool isassigned = applicationInstance.UsageCount.Value > 0;
                if (isassigned)
                {
                    if (SaveInstanceWithWarningMessage(isassigned, isModified, true) == MessageBoxResult.Yes)
                    {
                        SaveAndContinue();
                    }
                }
                else
                {
                    SaveAndContinue();
                }
            }
        }

        /// <summary>
        /// Save Changes and Continue
        /// </summary>
        private void SaveAndContinue()
        {
            saveButtonSelected = true;
            RaiseViewModelPropertyChanged(() => SaveInProgress);
            // The commit, the new session and the reload run on a worker thread; the UI-bound
            // state is reset through the dispatcher because InstanceModified raises notifications
            // and updates the title.
            using (var worker = new BackgroundWorker())
            {
                worker.DoWork += (sender, args) =>
                {
                    Owner.DomainObjectService.CommitEditingSession();
                    // A new session is started straight after the commit so that the editor stays
                    // editable, and LoadInstance then refreshes Elements from it.
                    Owner.DomainObjectService.StartEditingSession();
                    LoadInstance();
                    saveButtonSelected = false;
                    IsInstanceChangeCommitted = true;
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        InstanceModified = false;
                        // After the flag is cleared, the root's current values become its new
                        // baseline, so later comparisons start from the saved state.
                        Elements[0].ResetInitialValues();
                        RaiseViewModelPropertyChanged(() => SaveInProgress);
                    });
                };
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        ///  True if any changes happened to instance and are committed in domain
        /// </summary>
        public bool IsInstanceChangeCommitted
        {
            get;
            private set;
        }

        /// <summary>
        /// Handles Instance Editor Closing
        /// </summary>
        /// <param name="sender">Sender. i.e. ViewModel</param>
        /// <param name="e">Event Arguments</param>
        private void InstanceEditorClosing(object sender, CancellableEventArgs e)
        {
            bool isModified;
            bool isassigned;
            // The prompt is shown only when changes are flagged and the root confirms them. While
            // a save is in progress the close is cancelled instead of prompting.
            if (InstanceModified && Elements[0].IsInstanceModified(out isModified))
            {
                if (!saveButtonSelected)
                {
                    isassigned = applicationInstance.UsageCount.Value > 0;
                    MessageBoxResult result = SaveInstanceWithWarningMessage(isassigned, isModified, false);
                    // In the Yes/No/Cancel dialog, Cancel keeps the editor open, Yes commits the
                    // session and marks it committed, and No falls through to the rollback below.
                    if (result == MessageBoxResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (result == MessageBoxResult.Yes)
                        {
                            Owner.DomainObjectService.CommitEditingSession();
                            IsInstanceChangeCommitted = true;
                        }
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }

            // Every close that is not cancelled rolls the editing session back, including after a
            // Yes commit; changes already committed are not affected by this order.
            if (!e.Cancel)
            {
                Owner.DomainObjectService.RollbackEditingSession();
            }

            isassigned = applicationInstance.UsageCount.Value > 0;
            // Other editors are notified only when committed changes affect an assigned instance
            // or one with linked instances.
            if (IsInstanceChangeCommitted)
            {
                if (isassigned || linkedInstances.Any())
                {
                    IProjectManagerExtension projectManagerExtension = ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension;
                    IEnumerable<IViewFrame> modifiedOpenEditors = ApplicationUtilities.GetModifiedOpenEditorsForSystem(Owner.System);
                    List<long> listeditor = new List<long>();
                    // Collects instance keys from modified open instance editors other than the
                    // sender, then adds every instance key held by modified open asset workspaces.
                    // Duplicates are removed before the call below.
                    listeditor = modifiedOpenEditors.Where(f => f != sender && f.Content.FrameContentRoot is Instance).Select(f => ((Instance)f.Content.FrameContentRoot).Key).ToList();
                    IEnumerable<long> workSpaceInstanceids = modifiedOpenEditors.Where(f => f.Content.FrameContentRoot is AssetWorkSpace).SelectMany(f => ((AssetWorkSpace)f.Content.FrameContentRoot).ApplicationInstances.Select(i => i.Key));
                    listeditor.AddRange(workSpaceInstanceids);
                    if (projectManagerExtension != null)
                    {
                        // Passes this instance's key, the affected editor keys, the parent frame,
                        // the linked instances and whether the instance is currently invalid;
                        // nothing happens if no project manager extension is registered.
                        projectManagerExtension.HandleInstanceChanges(new List<long> { applicationInstance.Key }, listeditor.Distinct().ToList(), ParentFrame, linkedInstances, !applicationInstance.IsValid);
                    }
                }
            }
        }

        /// <summary>
        /// Show Warning Message
        /// </summary>
        /// <param name="assigned">Assigned</param>
        /// <param name="elementSelectionModified">Element Selection Modified</param>
        /// <param name="save">save</param>
        /// <returns>Message Box Result</returns>
        private MessageBoxResult SaveInstanceWithWarningMessage(bool assigned, bool elementSelectionModified, bool save)
        {
            string saveMessage = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.SaveConfirmationMessage, applicationInstance.Identifier);
            // Unassigned instances get only the base confirmation. Assigned ones get two newlines
            // plus either the candidate-change note, when the element selection changed, or the
            // general change note.
            string saveAssignedMessage = assigned ? elementSelectionModified ? saveMessage + "\n\n" + ApplicationTextResources.SaveChangeInfoCandidates : saveMessage + "\n\n" + ApplicationTextResources.SaveChangeInfo : saveMessage;
            string header = save ? ApplicationTextResources.SaveChangesHeader : ApplicationTextResources.CancelChangesHeader;
            // Saving offers Yes/No with No as default; closing offers Yes/No/Cancel with Cancel as
            // default. The dialog image is the template's graphic design converted for display.
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, saveAssignedMessage, applicationInstance.Identifier + ": " + header, new GraphicDesignConverter().Convert(new DesignObject(Owner, Owner.Content.Graphics.GetGraphicDesign(applicationInstance.Template)), null, null, null), save ? MessageBoxButton.YesNo : MessageBoxButton.YesNoCancel, MessageBoxImage.Question, save ? MessageBoxResult.No : MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Constructs the domain identifier with tool tip.
        /// </summary>
        /// <param name="instance">The instance.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Use this method only for Instances.")]
        public void ConstructDomainIdentifierWithToolTip(ApplicationInstance instance)
        {
            var identifier = instance.Identifier;
            string separator = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", "-", instance.Description);
            string description = instance.Description;
            DomainIdentifier = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}", this.EntityIdentifier, Owner.Domain, identifier, ApplicationTextResources.InstanceEditor);
            string fullpath = ApplicationUtilities.GetFullPathSeparatedByBackslash(instance);
            // Takes the full path from its first backslash onward after the entity identifier and
            // adds the template identifier in parentheses, so "Sys\Area\Pump01" under entity
            // "Plant" becomes "Plant\Area\Pump01 (TemplateId)". The path must contain a backslash,
            // because IndexOf would return -1 and Substring would throw.
            string treepath = string.Format(CultureInfo.CurrentUICulture, "{0}{1} ({2})", this.EntityIdentifier, fullpath.Substring(fullpath.IndexOf("\\")), instance.Template.Identifier);
            if (this.Elements != null && this.Elements.Any() && this.Elements[0] != null)
            {
                // When a description exists, " - description" follows the path; when it is null,
                // the null argument formats as empty text. The tooltip changes only once Elements
                // holds a root.
                DomainIdentifierToolTip = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", treepath, description != null ? separator : description);
            }

            if (this.Owner != null)
            {
                // The owner's title tooltip receives whatever tooltip value is current, which
                // before loading may still be unset.
                this.Owner.TitleToolTip = DomainIdentifierToolTip;
            }
        }

        protected override void UpdateTitleBarText()
        {
            // The title bar text and the header identifier come from the same builder.
            ConstructDomainIdentifierWithToolTip(this.applicationInstance);
        }
        #endregion

        #region " IContexutalHelpProvider Members "

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            //VERY IMPORTANT : wrongly configured helpID will result in laucnhing a different component along with instance editor
            return new HelpContext("AE.IntanceEditor", false, "");
        }

        /// <summary>
        /// Can handle a contextual help request 
        /// </summary>
        /// <param name="item">Context</param>
        /// <param name="invokeContext">Help experience</param>
        /// <returns>Always true.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            //VERY IMPORTANT : wrongly configured helpID will result in laucnhing a different component along with instance editor
            return true;
        }
        #endregion

        #region IDropCapability
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus status = new DragStatus();

            // Sources that would open a frame are refused with an explanatory message; any other
            // source gets a status built by the default constructor.
            if (dragDropInformation.DragSource is IDragDropToOpenFrame)
            {
                status.Information = ApplicationTextResources.DropError;
                status.ShowInformation = true;

                status.DragDropValid = false;


            }

            return status;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {

        }

        public CommonDragDropServices.DragStatus CanDrop(CommonDragDropServices.DragDropInformation dragDropInformation)
        {
            // Every drop is reported as invalid, whatever the drag information holds.
            return new CommonDragDropServices.DragStatus() { DragDropValid = false };
        }

        #endregion
    }

}
