/*
 * Provides the view model behind the application tree browser. At construction it sets browser
 * options and starts an asynchronous query for the asset workspace root. It puts a tri-state
 * "needing attention" filter group ahead of the base filters and checks those filters against
 * application instances and folders, recursing through nested folders. ApplyDefaultFilters is the
 * predicate of every filter in that group. It first reconciles the parent and child selection
 * states through CheckUnCheckDefaultFilters, and RunDefaultFilters then ANDs together all filters
 * that have a definite state. The selection properties feed the context menu commands, drag data
 * and contextual help, while every drop target check refuses the drop.
 */
#pragma warning disable 1591
#pragma warning disable 0067
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser
{
    using System;
	using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
    using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
    using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.AssetsLink;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using JaldeMex.ProcessExpert.CommonWorkArea.Instantiation.DomainCommands;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Utilities.Filtering;
    using JaldeMex.ProcessExpert.Utilities.WPF;
    using FolderCollectionManager = JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser.FolderCollectionManager;

    using System.Collections;
    using System.Text;
    using ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
    using CommonCommands = ProcessExpert.Application.Commands;
    using HelpContext = ClientEssentials.UIFramework.HelpContext;
    using Diagnostics = System.Diagnostics.Debug;

    /// <summary>
    /// ApplicationTreeViewBrowser ViewModel
    /// </summary>
    public class ApplicationTreeViewBrowser : BrowserViewModel, IDropHandler, IFeedbackProvider, IContextualHelpProvider
    {
        /// <summary>
        /// Assigned to BrowserSearchHistoryContext in the constructor as the key for this browser's
        /// search history.
        /// </summary>
        private const string ApplicationTreeSearchHistoryContext = "ApplicationTreeViewBrowser";     // History preserve for this context browser
        private readonly IList<InstanceViewModel> frameInstanceViewModels;
        private AssetLinkWorkSpaceViewModel assetWorkspaceTreeViewModel;
        private FrameViewModel applicationFrameViewModel;       // reference to cleanup
        /// <summary>
        /// Built by GenerateFilters: the needing-attention parent comes first, followed by every
        /// filter the base class returns.
        /// </summary>
        private List<FilterItem> browserFilters;
        ILazyItemViewModel selectedItemInstance;
        ILazyItemViewModel gridSelectedItemInstance;
        ObservableCollection<object> selectedItems;
        string applicationTreeTitle;
        public bool IsDropCommandActivated { get; set; }
        public bool IsCreateFolderCommandActivated { get; set; }
        /// <summary> Gets or sets the asset tree VM under this ApplicationTreeViewBrowser VM </summary>
        [RaisePropertyChangedAttribute]
        public AssetLinkWorkSpaceViewModel AssetWorkspaceTreeViewModel
        {
            get
            {
                return this.assetWorkspaceTreeViewModel;
            }

            set
            {
                // Only a different instance raises change notification; assigning the same object
                // again does nothing.
                if (this.assetWorkspaceTreeViewModel != value)
                {
                    this.assetWorkspaceTreeViewModel = value;
                    this.RaiseViewModelPropertyChanged("AssetWorkspaceTreeViewModel");
                }
            }
        }
        /// <summary>Initializes a new instance of the <see cref="ApplicationTreeViewBrowser" /> class.</summary>
        /// <param name="frame">The frame.</param>
        /// <param name="userLevelSetting">user level setting</param>
        /// <param name="initFolderHierarchy">init folder hierarchy</param>
        public ApplicationTreeViewBrowser(IViewFrame frame, Dictionary<int, PhysicalModelLevel> userLevelSetting, int initFolderHierarchy)
            : base(frame, userLevelSetting, initFolderHierarchy)
        {
            // The title carries a loading suffix in parentheses until LoadComplete replaces it
            // with the plain tree view text.
            this.applicationTreeTitle = string.Format(CultureInfo.InvariantCulture, "{0}({1})", InstantiationTextResources.ApplicationTreeView, TextResources.ActionLoadingWithEllipsis);

            var viewWrapperViewModel = frame.Content as FrameViewModel;
            // Debug.Assert only runs in debug builds, so a release build can store null here;
            // LoadComplete and CleanUpUnmanagedResources both null-check the field before using
            // it.
            Diagnostics.Assert(viewWrapperViewModel != null, "viewWrapperViewModel is null");
            this.applicationFrameViewModel = viewWrapperViewModel;

            // Unsubscribed again in CleanUpUnmanagedResources so the event does not keep this
            // instance referenced.
            this.TreeRootCreated += this.OnRootCreated;

            this.ShowRoot = true;

            this.BrowserSearchHistoryContext = ApplicationTreeViewBrowser.ApplicationTreeSearchHistoryContext;
            this.UsePlantStructureSorting = true;
            this.ShowEmptyFolder = true;
            // These view model property names are added to the base's
            // FilterAndSortOnViewModelColumns list so those columns take part in filtering and
            // sorting.
            this.FilterAndSortOnViewModelColumns.Add("FullPath");
            this.FilterAndSortOnViewModelColumns.Add("DataValid");
            this.FilterAndSortOnViewModelColumns.Add("LinkValid");
            this.FilterAndSortOnViewModelColumns.Add("AssignedState");

            // IsSourceViewModelParent is set to true on the multi-item input command built over
            // this browser's frame and Model.
            this.InputCommand = new MultiItemsInputBindingCommand(frame, this.Model, null, null) { IsSourceViewModelParent = true };
            // Starts an asynchronous query and returns at once; AssetWorkspaceTreeViewModel stays
            // null until the continuation runs.
            this.LoadAssetWorkSpace();

        }

        /// <summary>
        /// Sends the GetAssetWorkSpaceRoot query through the frame's domain object service. In the
        /// continuation it builds a new AssetLinkWorkSpaceViewModel, wraps the returned root in an
        /// AssetWorkSpaceRootViewModel and adds that to LinksWorkSpace. Assigning the property
        /// raises change notification, so bindings pick up the new tree.
        /// </summary>
        private void LoadAssetWorkSpace()
        {
            var command = new CommonCommands.GetAssetWorkSpaceRoot();
            this.Frame.DomainObjectService.ExecuteQuery(command).
                ProceedWith(
                (Result res) =>
                    {
                        // The cast assumes the query always answers with a ResultObject of
                        // AssetWorkspaceRoot; any other Result type throws InvalidCastException
                        // inside the continuation.
                        var result = (ResultObject<JaldeMex.ProcessExpert.Application.AssetWorkspaceRoot>)res;
                        // The property is assigned before the root is added, so listeners notified
                        // by the setter see an empty LinksWorkSpace that gains the root right
                        // after.
                        this.AssetWorkspaceTreeViewModel = new AssetLinkWorkSpaceViewModel(this.Frame);

                        var tempAssetWS = new AssetWorkSpaceRootViewModel(this.Frame, result.Result, null);
                        this.AssetWorkspaceTreeViewModel.LinksWorkSpace.Add(tempAssetWS);
                    }
              );
            
        }
        /// <summary>
        /// Generates all the filters that shall be selected by default
        /// </summary>
        /// <returns>The filters that shall be groupped</returns>
        protected override List<FilterItem> GenerateFilters()
        {
            // All three child filters share ApplyDefaultFilters as their predicate, and it tells
            // them apart only by Name. These names must stay unique and match the lookups made
            // there.
            var children = new List<FilterItem>
                               {
                                     new FilterItem(info => this.ApplyDefaultFilters(info))
                                     {
                                         Name = TextResources.ShowLinkInvalid,
                                         IsSelected = false,
                                         HasVisualRepresentation = true
                                     },
                                     new FilterItem(info => this.ApplyDefaultFilters(info))
                                         {
                                             Name = TextResources.ShowDataInvalid,
                                             IsSelected = false,
                                             HasVisualRepresentation = true
                                         },
                                     new FilterItem(info => this.ApplyDefaultFilters(info))
                                         {
                                             Name = TextResources.ShowInCompleteProgressInstances,
                                             IsSelected = false,
                                             HasVisualRepresentation = true
                                         }
                               };

            // ApplyDefaultFilters and CheckUnCheckDefaultFilters read this group's children
            // through DefaultFilters.First(). The parent is therefore placed at index 0, ahead of
            // the base filters added below.
            this.browserFilters = new List<FilterItem>
				{
				    new FilterItem(info => this.ApplyDefaultFilters(info))
				        {
						    Name = TextResources.ShowNeedingAttention,
						    IsSelected = false,
							HasVisualRepresentation = true,
						    Children = children
				        }
				};
			// Base filters are appended after the needing-attention group, keeping it first in the
			// returned list.
			foreach (FilterItem filterItem in base.GenerateFilters())
			{
				this.browserFilters.Add(filterItem);
			}

            return this.browserFilters;
        }

        /// <summary>
        /// Returns true when no child filter is selected. Otherwise a folder passes only if some
        /// instance directly in it, or in a folder nested at any depth, passes
        /// checkFilterForInstance. A folder is therefore shown exactly when it leads to a matching
        /// instance, and an empty folder returns false while filters are active. The search stops
        /// at the first match.
        /// </summary>
        private bool checkFilterForFolder(Folder applicationFolder, FilterItem dataInvalidFilter, FilterItem linkInvalidFilter, FilterItem progressFilter)
        {
                if (dataInvalidFilter.IsSelected == false
                    && linkInvalidFilter.IsSelected == false
                    && progressFilter.IsSelected == false)
                {
                    return true;
                }

                if ((
                       !applicationFolder.Instances.Any()
                       && !applicationFolder.Folders.Any())
                       && !(dataInvalidFilter.IsSelected == true
                        || linkInvalidFilter.IsSelected == true
                        || progressFilter.IsSelected == true))
                {
                    return false;
                }
                foreach (Instance item in applicationFolder.Instances)
                {
                    var applicationInstance = item as ApplicationInstance;
                    // Instances are converted with as, so checkFilterForInstance receives whatever
                    // the conversion yields for each entry.
                    if (this.checkFilterForInstance(applicationInstance, dataInvalidFilter, linkInvalidFilter, progressFilter))
                    {
                        return true;
                    }
                }

                foreach (Folder folder in applicationFolder.Folders)
                {
                    if (this.checkFilterForFolder(folder, dataInvalidFilter, linkInvalidFilter, progressFilter))
                    {
                        return true;
                    }
                }

            return false;
        }

        /// <summary>
        /// Combines the selected child filters as an OR: each selected check runs only while valid
        /// is still false, so the first match decides. Example: with data-invalid and progress
        /// selected, an instance with valid data and ProgressState "Partial" fails the first check,
        /// then passes the third because "Partial" differs from the AllAssigned text.
        /// </summary>
        private bool checkFilterForInstance(ApplicationInstance applicationInstance, FilterItem dataInvalidFilter, FilterItem linkInvalidFilter, FilterItem progressFilter)
        {
            bool valid = false;
            if (dataInvalidFilter.IsSelected == false
                && linkInvalidFilter.IsSelected == false
                && progressFilter.IsSelected == false)
            {
                valid = true;
            }

            if (dataInvalidFilter.IsSelected == true && valid == false)
            {
                valid = !applicationInstance.IsDataValid;
            }

            if (linkInvalidFilter.IsSelected == true && valid == false)
            {
                // A link counts as invalid when either interface rule is invalid; one failing rule
                // is enough.
                valid = !applicationInstance.IsInterfaceElementRuleValid
                    || !applicationInstance.IsInterfaceRuleValid;
            }

            if (progressFilter.IsSelected == true && valid == false)
            {
                // ProgressState is a string here, so it is compared with the enum member name
                // produced by ToString.
                valid = applicationInstance.ProgressState != InstanceProgressState.AllAssigned.ToString();
            }

            return valid;
        }

		/// <summary>
		/// Anything that is not an ApplicationInstance is handed to checkFilterForFolder as a
		/// Folder.
		/// </summary>
		private bool canFilter(object item, FilterItem dataInvalidFilter, FilterItem linkInvalidFilter, FilterItem progressFilter)
		{
		    var applicationInstance = item as ApplicationInstance;
		    if (applicationInstance == null)
		    {
		        return this.checkFilterForFolder(item as Folder, dataInvalidFilter, linkInvalidFilter, progressFilter);
		    }

		    return this.checkFilterForInstance(applicationInstance, dataInvalidFilter, linkInvalidFilter, progressFilter);
		}

		/// <summary>
		/// Predicate shared by all four filters of the needing-attention group. It looks up the
		/// filters by Name on each call, so First throws InvalidOperationException if a name is
		/// missing. After syncing the selection states, a fully selected parent decides on its own;
		/// otherwise the child filters decide through canFilter.
		/// </summary>
		private bool ApplyDefaultFilters(object item)
			{
				FilterItem filterByLinkInvalidforParent = this.DefaultFilters.First().Children.Where(filter => filter.Name == TextResources.ShowLinkInvalid).First();
				FilterItem filterByDataInvalidforParent = this.DefaultFilters.First().Children.Where(filter => filter.Name == TextResources.ShowDataInvalid).First();
				FilterItem filterByNeedsAttention = this.DefaultFilters.Where(filter => filter.Name == TextResources.ShowNeedingAttention).First();
		
				FilterItem filterByProgressfoParent = this.DefaultFilters.First().Children.Where(filter => filter.Name == TextResources.ShowInCompleteProgressInstances).First();

			// Sync first so that the IsSelected values read below reflect the user's last change
			// to either the parent or a child.
			CheckUnCheckDefaultFilters(filterByNeedsAttention);
			
			ApplicationInstance applicationInstance = item as ApplicationInstance;
			// IsSelected is a nullable bool. A partly selected parent (null) or an unselected
			// parent falls to the else branch, where the children decide.
			if (filterByNeedsAttention.IsSelected == true)
			{
			    if (applicationInstance == null)
			    {
			        // Folders are judged by whether any instance beneath them needs attention.
			        return this.checkNeedsAttentionForFolder(item as Folder);
			    }

			    // An instance whose progress is AllAssigned and that has at least one valid
			    // interface rule passes only if its data is invalid. Every other instance passes.
			    // Example: AllAssigned, element rule valid, data valid gives false.
			    if ((applicationInstance.ProgressState == InstanceProgressState.AllAssigned.ToString())
			        && (applicationInstance.IsInterfaceElementRuleValid ||
			        applicationInstance.IsInterfaceRuleValid))
			    {
			        return !applicationInstance.IsDataValid;
			    }

			    return true;
			}
			else
			{
				return canFilter(item, filterByDataInvalidforParent,filterByLinkInvalidforParent, filterByProgressfoParent);
			}
		}

        /// <summary>
        /// Returns true at the first instance, searching this folder and then its subfolders
        /// recursively, whose progress is not AllAssigned, whose two interface rules are both
        /// invalid, or whose data is invalid. This is the same test the instance branch of
        /// ApplyDefaultFilters uses. The direct cast requires every instance in the tree to be an
        /// ApplicationInstance.
        /// </summary>
        private bool checkNeedsAttentionForFolder(Folder applicationFolder)
        {
            foreach (Instance instance in applicationFolder.Instances)
            {
                if (((ApplicationInstance)instance).ProgressState != InstanceProgressState.AllAssigned.ToString()
                    || (!instance.IsInterfaceElementRuleValid
                     && !instance.IsInterfaceRuleValid)
                    || !instance.IsDataValid)
                {
                    return true;
                }
            }

            foreach (Folder folder in applicationFolder.Folders)
            {
                if (this.checkNeedsAttentionForFolder(folder))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Keeps the tri-state parent consistent with its children. When the parent was the last
        /// filter changed and has a definite state, that state is copied to every child. Otherwise
        /// the parent is derived from the children: all selected gives true, some gives null
        /// (indeterminate), none gives false. Example: children true, false, false set the parent
        /// to null.
        /// </summary>
        private void CheckUnCheckDefaultFilters(FilterItem needsAttentionFilter)
        {
            if (this.LastModifiedFilter != null 
                && this.LastModifiedFilter.IsSelected.HasValue 
                && this.LastModifiedFilter.Name == TextResources.ShowNeedingAttention)
            {
                // Children are taken from DefaultFilters.First(), which relies on the
                // needing-attention parent being first in the list.
                foreach (var child in this.DefaultFilters.First().Children)
                {
                    child.IsSelected = this.LastModifiedFilter.IsSelected;
                }
            }
            else if (needsAttentionFilter.Children.All(x => x.IsSelected == true))
            {
                needsAttentionFilter.IsSelected = true;
            }
            else if (needsAttentionFilter.Children.Any(x => x.IsSelected == true))
            {
                needsAttentionFilter.IsSelected = null;
            }
            else
            {
                needsAttentionFilter.IsSelected = false;
            }
        }

		/// <summary>
		/// Flattens the top-level filters and their direct children into one list, keeps those
		/// whose IsSelected is true or false, and ANDs their Evaluate results. Unselected filters
		/// still run; only indeterminate ones are skipped, so a partly selected parent is left out
		/// while its children run. Only one level of children is added.
		/// </summary>
		protected override bool RunDefaultFilters(object item)
		{
			List<FilterItem> defaultFilters = this.DefaultFilters.ToList();
			
			// add the childeren to the defaultFilters list
			foreach (var defaultFilter in this.DefaultFilters)
			{
				if (defaultFilter.Children != null && defaultFilter.Children.Any())
				{
					defaultFilters.AddRange(defaultFilter.Children);
				}
			}

			// select the filters that have a definite selection state
			List<FilterItem> filtersToRun = new List<FilterItem>();

				// The IsSelected reads are handed to DispatchHelper.MarshalIfNeeded with the WPF
				// application dispatcher, and filtersToRun is assigned inside that delegate.
				DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
				{
				    filtersToRun = defaultFilters.Where(value => value.IsSelected == true || value.IsSelected == false).ToList();
				}, false);

			// The seed true means an empty list accepts every item. Once current is false, &&
			// short-circuits, so later filters are not evaluated for that item.
			return filtersToRun.Aggregate(true, (current, filter) => current && filter.Evaluate(item));
		}

		private static bool FilterItems()
		{
			return true;
		}

        /// <summary>
        /// Recursively travels through folder structure to see if there are any instances in folder structure
        /// that are not present in current ApplicationFrame
        /// </summary>
        /// <param name="folder">folder to check</param>
        /// <returns>True if instance not in frame exists in folder structure</returns>
        private bool HasValidInstancesToShow(Folder folder)
        {
            var frameInstances = this.frameInstanceViewModels.Select(instance => instance.Model);

            return folder.Instances.Any(instance => !frameInstances.Contains(instance))
                   || folder.Folders.Any(HasValidInstancesToShow);
        }

        /// <summary> Gets or sets the selected item in application tree view model </summary>
        [RaisePropertyChangedAttribute]
        public ILazyItemViewModel SelectedItemInstance 
        {
            get
            {
                return this.selectedItemInstance;
            }

            set
            {
                if (this.selectedItemInstance != value)
                {
                    this.selectedItemInstance = value;
                    // Raised only when the reference changes; LoadComplete sets this to the tree
                    // root.
                    this.RaiseViewModelPropertyChanged("SelectedItemInstance");
                }
            }
        }

        /// <summary> Gets or sets the selected item in data grid view </summary>
        [RaisePropertyChangedAttribute]
        public ILazyItemViewModel GridSelectedItemInstance
        {
            get
            {
                return this.gridSelectedItemInstance;
            }

            set
            {
                if (this.gridSelectedItemInstance != value)
                {
                    this.gridSelectedItemInstance = value;
                    this.RaiseViewModelPropertyChanged("GridSelectedItemInstance");
                }
            }
        }

        /// <summary> Gets or sets all the selected items in data grid view as it is a multi select flavor</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set from UI when user selects items")]
        [RaisePropertyChangedAttribute]
        public ObservableCollection<object> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }

            set
            {
                if (this.selectedItems != value)
                {
                    this.selectedItems = value;
                    this.RaiseViewModelPropertyChanged("SelectedItems");
                }
            }
        }

        /// <summary> Gets or sets the Application TreeView Title </summary>
        public string ApplicationTreeTitle
        {
            get
            {
                return this.applicationTreeTitle;
            }

            set
            {
                // Unlike the other setters, this one raises change notification on every
                // assignment, even when the text is unchanged.
                this.applicationTreeTitle = value;
                this.RaiseViewModelPropertyChanged(() => this.ApplicationTreeTitle);
            }
        }

        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // The selection is filtered to lazy item view models and materialized once, so the
                // lazy OfType query is not enumerated again below.
                var selectedItems = this.SelectedItems.OfType<ILazyItemViewModel>();
                var selectedViewModelModel = selectedItems as IList<ILazyItemViewModel> ?? selectedItems.ToList();
                var selectedItem = selectedViewModelModel.FirstOrDefault();
                if (selectedItem != null)
                {
                    var lazyItem = selectedItem as LazyItemViewModel;
                    // While the first selected item is still busy loading, null is returned
                    // instead of a command list.
                    if (lazyItem != null && lazyItem.IsBusy)
                    {
                        return null;
                    }
                }

                var model = selectedItem != null ? selectedItem.Model : null;
                // The count covers every selected object, not only lazy items. For more than one,
                // the selection-aware query gets the first item's model plus a model-to-view-model
                // map of all selected lazy items. Otherwise the single item, or a null model when
                // nothing is selected, goes to GetContextMenuCommands.
                if (this.SelectedItems.Count > 1)
                {
                    return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(model, selectedItem, ObservableViewModelBase.SelectedModelToViewModelMap(selectedViewModelModel), null);
                }

                return this.Frame.DomainObjectService.GetContextMenuCommands(model, selectedItem, null, false);
            }
        }

        private void OnRootCreated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up all managed resources.
        /// </summary>
        protected override void CleanUpUnmanagedResources()
        {
            // The base cleanup runs first. The frame view model is then disposed and the field is
            // nulled, so a second call skips it and LoadComplete no longer sets BrowserLoaded on
            // it.
            base.CleanUpUnmanagedResources();
            if (this.applicationFrameViewModel != null)
            {
                this.applicationFrameViewModel.Dispose();

                this.applicationFrameViewModel = null;
            }

            this.TreeRootCreated -= this.OnRootCreated;
        }

        /// <summary>
        /// Create lazy view model object with properties list.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="lazyItemConstructionInfo">The lazyItemConstructionInfo.</param>
        /// <returns>ILazyItemViewModel object</returns>
        public static ILazyItemViewModel CreateLazyViewModel(object model, InstanceBrowserLazyItemConstructionInfo lazyItemConstructionInfo)
        {
            // Folder models get a folder view model with a new FolderCollectionManager, Instance
            // models get an instance view model, and any other model returns null. The live
            // shaping property names from the construction info are then copied into the new view
            // model one by one.
            ILazyItemViewModel lazyItemViewModel;
            if (model is Folder)
            {
                lazyItemViewModel = new LazyApplicationFolderViewModel(lazyItemConstructionInfo, new FolderCollectionManager());
            }
            else
            {
                if (!(model is Instance))
                {
                    return null;
                }

                lazyItemViewModel = new LazyApplicationInstanceViewModel(lazyItemConstructionInfo);
            }

            foreach (string liveShapingProperty in lazyItemConstructionInfo.LiveShapingProperties)
            {
                lazyItemViewModel.LiveShapingProperties.Add(liveShapingProperty);
            }

            return lazyItemViewModel;
        }

        /// <summary>
        /// Called when data loading is complete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        protected override void LoadComplete(object sender, EventArgs e)
        {
            base.LoadComplete(sender, e);
            // Swaps the loading title for the plain tree view title now that loading has finished.
            this.ApplicationTreeTitle = InstantiationTextResources.ApplicationTreeView;

            this.SelectedItemInstance = this.TreeRoot;
            // Re-enables the frames through CloseFrameHandler.EnableFrames once the tree is
            // loaded.
            ClientEssentials.UIFramework.CloseFrameHandler.EnableFrames(this.Frame, true, true);
            if (this.applicationFrameViewModel != null)
            {
                this.applicationFrameViewModel.BrowserLoaded = true;
            }

            // Clears IsBusy on lazy parents that are still marked busy but whose children never
            // loaded, so they do not stay busy after loading ends. Busy items that are not lazy
            // parents, or whose children did load, keep their flag.
            this.TreeRoot.AllChildren.OfType<LazyItemViewModel>().Where(
                item =>
                    {
                        if (item.IsBusy)
                        {
                            var parent = item as ILazyParentViewModel;
                            if (parent != null)
                            {
                                return !parent.ChildrenLoaded;
                            }
                        }

                        return false;
                    }).ForEach(f => f.IsBusy = false);
        }

        /// <summary>Determines whether the specified model is drag.</summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>The drag Status</returns>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Starts from a refusing status with the drag-disabled tooltip and returns it
            // unchanged until the browser is Loaded. Once loaded, any DraggedItemsContext in the
            // data is accepted as a Move.
            Diagnostics.Assert(this.applicationFrameViewModel != null, "viewWrapperViewModel is null");

            var dragged = dragDropInformation.Data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
            var result = new DragStatus
                             {
                                 DragDropValid = false,
                                 Effects = DragDropEffects.None,
                                 ShowInformation = true,
                                 ShowInformationAsTooltip = true,
                                 Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DragDisableTooltip)
                             };

            // Allow drag if user not currently editing and has permissions
            if (!this.Loaded)
            {
                return result;
            }

            if (dragged != null)
            {
                var information = new StringBuilder();

                foreach (var viewModel in dragged.Items.OfType<IViewModel>())
                {
                    // Every dragged view model's Model must implement IIdentifiable, since the
                    // cast throws otherwise. Example: items A and B build "A", newline, "B",
                    // newline, and TrimEnd below drops the final newline.
                    information.AppendLine(((IIdentifiable)viewModel.Model).Identifier);
                }

                result.DragDropValid = true;
                result.Effects = DragDropEffects.Move;
                result.ShowInformationAsTooltip = true;
                result.Information = information.ToString();
                result.Information = result.Information.TrimEnd();
            }

            return result;
        }

        /// <summary>Gets the data.</summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>
        /// System.Windows.IDataObject value
        /// </returns>
        public override IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Packs the ViewModel of each selected lazy item into a DraggedItemsContext tagged
            // with the ApplicationExplorer UI context. It is stored under the DraggedItemsContext
            // type as the format key, which is the key CanDrag reads back.
            var dddo = new DraggedItemsContext(SelectedItems.OfType<ILazyItemViewModel>().Select(selectedItem => selectedItem.ViewModel).Cast<object>().ToList())
            {
                UiContext = "ApplicationExplorer"
            };
            var dataObject = new DataObject(typeof(DraggedItemsContext), dddo);
            return dataObject;
        }

        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Drag-over feedback is always a refusal with the drop error tooltip; nothing here
            // inspects the dragged data.
            var response = new DragStatus
            {
                DragDropValid = false,
                ShowInformation = true,
                Effects = DragDropEffects.None,
                Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DropError),
                ShowInformationAsTooltip = true
            };
            return response;
        }

        /// <summary>Handles drop event on a drop target.</summary>
        /// <param name="dragDropInformation">dragDropInformation data object</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Every drop target check refuses with the same drop error status as the drag-over
            // feedback.
            var response = new DragStatus
            {
                DragDropValid = false,
                ShowInformation = true,
                Effects = DragDropEffects.None,
                Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DropError),
                ShowInformationAsTooltip = true
            };
            return response;
        }

        /// <summary>Handles event triggered by IContextualHelpProvider.GetHelpContext on the ancestors</summary> 
        /// <param name="item">data object for help context</param> 
        /// <param name="invokeContext">Contextual help invocation context returned from framework</param>
        /// <returns>return help context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // On explicit invocation, help is resolved only when zero or one item is selected;
            // more than one yields a warning context. Other invoke contexts resolve help
            // regardless of the selection. Null is returned when no help context could be built.
            if (invokeContext == ContextualHelpInvokeContext.Invoked)
            {
                if (this.SelectedItems.Count <= 1)
                {
                    HelpContext helpContext;
                    if (SetInstanceValue(item, out helpContext))
                    {
                        return helpContext;
                    }
                }
                else
                {
                    return new HelpContext("Contextual help cannot be shown when multiple elements are selected", TrailSeverity.Warning);
                }
            }
            else
            {
                HelpContext helpContext;
                if (SetInstanceValue(item, out helpContext))
                {
                    return helpContext;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the template identifier and version of the instance under the element when its
        /// DataContext is a LazyApplicationInstanceViewModel wrapping an InstanceViewModel. Any
        /// other FrameworkElement falls back to the fixed AE.ApplicationTreeView context. Only a
        /// source that is not a FrameworkElement returns false with a null context.
        /// </summary>
        private static bool SetInstanceValue(ContextualHelpData item, out HelpContext helpContext1)
        {
            var uiElement = item.OriginalSource as FrameworkElement;
            if (uiElement != null)
            {
                var viewModel1 = uiElement.DataContext as LazyApplicationInstanceViewModel;
                if (viewModel1 != null)
                {
                    var viewModel = (viewModel1).ViewModel as InstanceViewModel;
                    if (viewModel != null)
                    {
                        helpContext1 = new HelpContext(viewModel.TemplateIdentifier, true, viewModel.TemplateVersion);
                        return true; // we stop up at the first element that advertises an helpContext
                    }
                }

                helpContext1 = new HelpContext("AE.ApplicationTreeView", false);
                return true;
            }
            helpContext1 = null;
            return false;
        }

        /// <summary>
        /// Accepts every item and invoke context; GetHelpContext decides, returning null where it
        /// finds nothing.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
