namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.Diagnostics;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Project.Commands.InstanceHandler;
    using JaldeMex.ProcessExpert.Project.Source.Commands;
    using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
    using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ProjectWorkArea.ParameterEditor;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.TemplatePane;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.TypeSystem;
    using JaldeMex.ProcessExpert.ProjectWorkArea.DataGrid;
    using JaldeMex.ProcessExpert.WorkAreaFramework.Interfaces;
    using Container = JaldeMex.ProcessExpert.Project.Container;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

    /// <summary>
    /// ContainersPaneViewModel class
    /// </summary>
    public class ContainersPaneViewModel : InteractiveViewModelBase, IDropHandler, IDropTarget, IGlobalDragDropListener, IDragHandler, IDragSource, IDeletor, IBusyIndicator, IFeedbackProvider, IFilterDistinctValuesIncludeExclude, IIsGridItemsLoadProgress
    {
        private const string ContainerOrderColumnUniqueName = "InternalOrder";

        private AEContainerViewModelBase selectedContainer;
        private InteractiveViewModelBase selectedTreeContainer;
        private InteractiveViewModelBase selectedGridContainer;
        private string propertiesTitle;
        private string backgroundBrushKey;
        private BrowserItemsControlMode containerBrowserItemsControlMode;
        private bool isbusy;
        private bool busy;
        private bool allowOnlyDrop;
        private bool sorted;
        private bool filtered;
        private bool dragInProgress;
        private string assignmentsHeaderText;
        private readonly IViewFrame frame;

        /// <summary>
        /// Project on which the ContainerManager is operating
        /// </summary>
        private readonly JaldeMex.ProcessExpert.Project.Project project;

        /// <summary>
        /// The Facet Editor IsFiltered property 
        /// </summary>
        private bool isFacetFiltered;

        /// <summary>
        /// Gets or sets a value indicating whether the grid context allows multiple selection or not.
        /// </summary>
        private bool allowMultipleSelection;

        /// <summary>
        /// stores the data grid item that to bring to view
        /// </summary>
        private object bringToView;

        /// <summary>
        /// stores the item to be scrolled into view
        /// </summary>
        private object bringToViewItem;

        private CollectionViewSource containersCollectionView;
        private bool scrollAndSelectNewlyAddedItem;
        private bool scrollAndSelectNextIndexAfterDeletedItem;
        private bool containerPreferenceVisibility;
        private RelayCommand changeContainerView;
        private string containerTooltip;
        private Geometry containerSwitchGeometry;
        private RelayCommand<BrowserModeEventArgs> browserModeSwitchedCommand;
        private bool isSelectedContainerBusy;
        private bool allowDragDropContainer;
        private bool allowOnlyDropContainer;

        /// <summary>
        /// Initializes a new instance of the ContainersPaneViewModel class.
        /// </summary>
        /// <param name="project">Project instance</param>
        /// <param name="frame">view frame object reference.</param>
        public ContainersPaneViewModel(
            JaldeMex.ProcessExpert.Project.Project project, IViewFrame frame)
            : base(project, frame)
        {
            this.project = project;

            this.AllowOnlyDrop = true;
            this.AllowDragDropContainer = true;

            // for Auto generated Properties
            this.AllowOnlyDropContainer = true;
            this.TitleBarText = String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "{0} - {1}",
                this.project.Identifier,
                ProjectTextResources.Containers);

            this.frame = frame;

            this.Containers = new ObservableCollection<AEContainerViewModelBase>();
            this.ContainersCollectionView = new CollectionViewSource
            {
                Source = this.Containers
            };

            // GridTemplate based iTree Properties
            this.AllowMultipleSelection = true;
            this.ScrollAndSelectNextIndexAfterDeletedItem = true;

            this.ContainerBrowserItemsControlMode = BrowserItemsControlMode.Tree;
            this.ContainerTooltip = ProjectTextResources.ChangeToTreeView;
            this.ContainerSwitchGeometry = Application.Current.FindResource("CollectionTree") as Geometry;
            this.BrowserModeSwitchedCommand = new RelayCommand<BrowserModeEventArgs>(this.OnBrowserModeSwitched);
        }

        /// <summary>
        /// IsSorted property of the selected container.
        /// </summary>
        public bool Sorted
        {
            get
            {
                return this.sorted;
            }

            set
            {
                if (this.sorted != value)
                {
                    this.sorted = value;
                    this.RaiseViewModelPropertyChanged(() => this.Sorted);
                }
            }
        }

        /// <summary>
        /// IsFiltered property of the selected container.
        /// </summary>
        public bool Filtered
        {
            get
            {
                return this.filtered;
            }

            set
            {
                if (this.filtered != value)
                {
                    this.filtered = value;
                    this.RaiseViewModelPropertyChanged(() => this.Filtered);
                }
            }
        }

        /// <summary>
        /// Gets or sets the containers header text.
        /// </summary>
        public string AssignmentsHeaderText
        {
            get
            {
                return this.assignmentsHeaderText;
            }

            set
            {
                if (this.assignmentsHeaderText != value)
                {
                    this.assignmentsHeaderText = value;
                    this.RaiseViewModelPropertyChanged(() => this.AssignmentsHeaderText);
                }
            }
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        public JaldeMex.ProcessExpert.Project.Project Project
        {
            get { return this.project; }
        }

        /// <summary>
        /// Gets or sets the color string of the browser component backgrounds.
        /// </summary>
        public string BackgroundBrushKey
        {
            get
            {
                return this.backgroundBrushKey;
            }

            set
            {
                if (value != this.backgroundBrushKey)
                {
                    this.backgroundBrushKey = value;
                    this.RaiseViewModelPropertyChanged(() => this.BackgroundBrushKey);
                }
            }
        }

        /// <summary>
        /// Gets or sets the project explorer title.
        /// </summary>
        public string TitleBarText
        {
            get
            {
                return this.propertiesTitle;
            }

            set
            {
                if (this.propertiesTitle != value)
                {
                    this.propertiesTitle = value;
                    this.RaiseViewModelPropertyChanged(() => this.TitleBarText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedTreeContainer (Selected container in Tree mode).
        /// </summary>
        public InteractiveViewModelBase SelectedTreeContainer
        {
            get
            {
                return this.selectedTreeContainer;
            }

            set
            {
                if (this.selectedTreeContainer != value)
                {
                    this.selectedTreeContainer = value;
                    // Only a BaseContainerViewModel maps to a container; the match is on
                    // Identifier with ordinal, case-sensitive string equality, so two containers
                    // that share an identifier resolve to the first one in Containers.
                    if ((this.selectedTreeContainer as BaseContainerViewModel) != null)
                    {
                        this.ChangeSelectedContainer(
                            Containers.FirstOrDefault(p => p.Identifier == (value as BaseContainerViewModel)?.Identifier));
                    }
                    else
                    {
                        this.SelectedContainer = null;
                    }
                    this.RaiseViewModelPropertyChanged("SelectedTreeContainer");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedContainer (Selected container in Grid mode).
        /// </summary>
        public InteractiveViewModelBase SelectedGridContainer
        {
            get
            {
                return this.selectedGridContainer;
            }

            set
            {
                if (this.selectedGridContainer != value)
                {
                    this.selectedGridContainer = value;
                    if ((this.selectedGridContainer as BaseContainerViewModel) != null)
                    {
                        // Unlike tree selection, the grid matches Identifier ignoring case and
                        // also requires the same runtime type, so containers of different kinds
                        // that share an identifier are told apart.
                        this.ChangeSelectedContainer(
                            Containers.FirstOrDefault(p
                                => p.Identifier.Equals(
                                    (value as BaseContainerViewModel)?.Identifier, StringComparison.OrdinalIgnoreCase)
                                && p.GetType() == value.GetType()));
                    }
                    else
                    {
                        this.SelectedContainer = null;
                    }
                    this.RaiseViewModelPropertyChanged(() => this.SelectedGridContainer);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedContainer.
        /// </summary>
        public AEContainerViewModelBase SelectedContainer
        {
            get { return this.selectedContainer; }

            set
            {
                if (selectedContainer == value)
                {
                    return;
                }

                if (value != null)
                {
                    // A non-null value goes through ChangeSelectedContainer, which also carries
                    // sort and filter state over and reloads facets; that method raises the change
                    // notification itself.
                    ChangeSelectedContainer(value);
                }
                else
                {
                    //// Need to Clear only in grid mode
                    if (this.ContainerBrowserItemsControlMode == BrowserItemsControlMode.Grid)
                    {
                        // The facets of the container being deselected have their instance unset
                        // before the field is cleared, the same as ChangeSelectedContainer does on
                        // a real change.
                        this.selectedContainer?.ProjectFacets?.UnsetInstance();
                        this.selectedContainer = value;
                        this.RaiseViewModelPropertyChanged(() => this.SelectedContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is busy].
        /// </summary>
        /// <value><c>true</c> if [is busy]; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }

            set
            {
                if (this.isbusy != value)
                {
                    this.isbusy = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsBusy);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is busy].
        /// </summary>
        /// <value><c>true</c> if [is busy]; otherwise, <c>false</c>.</value>
        public bool Busy
        {
            get
            {
                return this.busy;
            }

            set
            {
                if (this.busy != value)
                {
                    this.busy = value;
                    this.RaiseViewModelPropertyChanged(() => this.Busy);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether only drop is allowed or not.
        /// </summary>
        public bool AllowOnlyDrop
        {
            get
            {
                return allowOnlyDrop;
            }

            set
            {
                if (allowOnlyDrop != value)
                {
                    allowOnlyDrop = value;
                    this.RaiseViewModelPropertyChanged(() => this.AllowOnlyDrop);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Drag Operation is In Progress]  
        /// </summary>
        public bool DragInProgress
        {
            get { return this.dragInProgress; }

            set
            {
                if (dragInProgress != value)
                {
                    this.dragInProgress = value;
                    this.RaiseViewModelPropertyChanged(() => this.DragInProgress);
                }
            }
        }

        /// <summary>
        /// Gets or sets to bring an item to view in gridview, after the grid is loaded fully.
        /// </summary>
        public object BringToView
        {
            get { return bringToView; }
            set
            {
                bringToView = value;
                RaiseViewModelPropertyChanged(() => BringToView);
            }
        }

        /// <summary>
        /// Gets or sets  to bring an item to view in gridview, after the grid is loaded fully.
        /// </summary>
        public object BringToViewItem
        {
            get { return bringToViewItem; }
            set
            {
                bringToViewItem = value;
                RaiseViewModelPropertyChanged(() => BringToViewItem);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid context allows multiple selection or not.
        /// </summary>
        public bool AllowMultipleSelection
        {
            get
            {
                return this.allowMultipleSelection;
            }

            set
            {
                if (this.allowMultipleSelection != value)
                {
                    this.allowMultipleSelection = value;
                    this.OnAllowMultipleSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the CollectionViewSource upon which the Columns are bound
        /// </summary>
        public CollectionViewSource ContainersCollectionView
        {
            get { return this.containersCollectionView; }
            set
            {
                this.containersCollectionView = value;
                this.RaiseViewModelPropertyChanged("ContainersCollectionView");
            }
        }

        /// <summary>
        /// Gets or sets the browser mode (tree or grid) of the containers.
        /// </summary>
        [RaisePropertyChanged]
        public BrowserItemsControlMode ContainerBrowserItemsControlMode
        {
            get
            {
                return this.containerBrowserItemsControlMode;
            }

            set
            {
                if (this.containerBrowserItemsControlMode != value)
                {
                    this.containerBrowserItemsControlMode = value;
                    this.RaiseViewModelPropertyChanged("ContainerBrowserItemsControlMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to scroll and select newly added item in iTree/DataGrid or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool ScrollAndSelectNewlyAddedItem
        {
            get
            {
                return this.scrollAndSelectNewlyAddedItem;
            }

            set
            {
                if (this.scrollAndSelectNewlyAddedItem != value)
                {
                    this.scrollAndSelectNewlyAddedItem = value;
                    this.RaiseViewModelPropertyChanged("ScrollAndSelectNewlyAddedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to select the next index in iTree/DataGrid or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool ScrollAndSelectNextIndexAfterDeletedItem
        {
            get
            {
                return this.scrollAndSelectNextIndexAfterDeletedItem;
            }

            set
            {
                if (this.scrollAndSelectNextIndexAfterDeletedItem != value)
                {
                    this.scrollAndSelectNextIndexAfterDeletedItem = value;
                    this.RaiseViewModelPropertyChanged("ScrollAndSelectNextIndexAfterDeletedItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [container preference visibility].
        /// </summary>
        /// <value><c>true</c> if [container preference visibility]; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool ContainerPreferenceVisibility
        {
            get
            {
                return this.containerPreferenceVisibility;
            }

            set
            {
                if (this.containerPreferenceVisibility != value)
                {
                    this.containerPreferenceVisibility = value;
                    this.RaiseViewModelPropertyChanged("ContainerPreferenceVisibility");
                }
            }
        }

        /// <summary>
        /// Gets the observable collection of containers in the project.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public ObservableCollection<AEContainerViewModelBase> Containers { get; protected set; }

        /// <summary>
        /// Gets the ChangeContainerView command instance
        /// </summary>
        public RelayCommand ChangeContainerView
        {
            get
            {
                return this.changeContainerView ??
                       (this.changeContainerView = new RelayCommand(this.ChangeContainerDataView));
            }
        }

        /// <summary>
        /// Gets or sets Container View Switch Tool Tip
        /// </summary>
        [RaisePropertyChanged]
        public string ContainerTooltip
        {
            get
            {
                return this.containerTooltip;
            }

            set
            {
                if (this.containerTooltip != value)
                {
                    this.containerTooltip = value;
                    this.RaiseViewModelPropertyChanged("ContainerTooltip");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Geometry value of the Image for the IsThumbail set to True.
        /// Set this property if you want the image to be other than 'BrowserImageProvider.Image"
        /// </summary>
        [RaisePropertyChanged]
        public Geometry ContainerSwitchGeometry
        {
            get
            {
                return this.containerSwitchGeometry;
            }

            set
            {
                if (this.containerSwitchGeometry != value)
                {
                    this.containerSwitchGeometry = value;
                    this.RaiseViewModelPropertyChanged("ContainerSwitchGeometry");
                }
            }
        }

        /// <summary>
        /// Gets or sets the command invoked when the browser mode is switched.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<BrowserModeEventArgs> BrowserModeSwitchedCommand
        {
            get
            {
                return this.browserModeSwitchedCommand;
            }

            set
            {
                if (this.browserModeSwitchedCommand != value)
                {
                    this.browserModeSwitchedCommand = value;
                    this.RaiseViewModelPropertyChanged("BrowserModeSwitchedCommand");
                }
            }
        }

        /// <summary>
        /// Gets the Grid view DataControl view model.
        /// </summary>
        public GridViewDataControlViewModel GridDataViewModel { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selected container is busy or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSelectedContainerBusy
        {
            get
            {
                return this.isSelectedContainerBusy;
            }

            set
            {
                if (this.isSelectedContainerBusy != value)
                {
                    this.isSelectedContainerBusy = value;
                    this.RaiseViewModelPropertyChanged("IsSelectedContainerBusy");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is being loaded, for IIsGridItemsLoadProgress interface.
        /// </summary>
        public bool IsItemsLoadInProgress { get; set; }

        /// <summary>
        /// Gets or sets the collection of commands available in the context menu.
        /// </summary>
        /// <value>The commands collection.</value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                IEnumerable<ICommand> commands;
                // When more than one row is selected in the grid, the menu is built for the whole
                // selection, with the first selected item as the context.
                var selectedInstances = GridDataViewModel.SelectedInstances.OfType<IViewModel>().ToList();
                if (selectedInstances.Count > 1)
                {
                    var context = selectedInstances.FirstOrDefault();

                    commands =
                        this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(context?.Model, context,
                            ObservableViewModelBase.SelectedModelToViewModelMap(
                                GridDataViewModel.SelectedInstances.OfType<IViewModel>()));
                }
                else
                {
                    // With one row or none selected, the menu follows the selection of the active
                    // view; with nothing selected, the pane's own model gives the menu.
                    var viewModel = this.ContainerBrowserItemsControlMode == BrowserItemsControlMode.Grid
                        ? this.SelectedContainer : this.SelectedTreeContainer;
                    if (viewModel != null)
                    {
                        commands = this.Frame.DomainObjectService.GetContextMenuCommands(
                            viewModel.Model, viewModel);
                    }
                    else
                    {
                        commands = this.Frame.DomainObjectService.GetContextMenuCommands(
                                Model, this);
                    }
                }

                return commands;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Drag drop of containers is allowed or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowDragDropContainer
        {
            get
            {
                return this.allowDragDropContainer;
            }

            set
            {
                if (this.allowDragDropContainer != value)
                {
                    this.allowDragDropContainer = value;
                    this.RaiseViewModelPropertyChanged("AllowDragDropContainer");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether container  drop is allowed or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowOnlyDropContainer
        {
            get
            {
                return this.allowOnlyDropContainer;
            }

            set
            {
                if (this.allowOnlyDropContainer != value)
                {
                    this.allowOnlyDropContainer = value;
                    this.RaiseViewModelPropertyChanged("AllowOnlyDropContainer");
                }
            }
        }

        /// <summary>
        /// Gets or sets container information
        /// </summary>
        public IProjectInformation ProjectInformation { get; set; }

        /// <summary>
        /// Gets or sets the string version of all the filters in the Properties pane.
        /// The strings are sent through the Source to the subscribers of the Source
        /// </summary>
        public List<string> FiltersList { get; set; }

        #region SharedMethods

        /// <summary>
        /// Move the facets if drag source is facet and drop target is container.
        /// </summary>
        /// <param name="dragDropInformation">Drop info.</param>
        /// <param name="targetContainerName">target Container Name.</param>
        private void MoveFacets(DragDropInformation dragDropInformation, string targetContainerName)
        {
            ProjectFacetViewModel draggedFacet = dragDropInformation.DragSource as ProjectFacetViewModel;
            AEContainerViewModelBase targetContainer = dragDropInformation.DropTarget as AEContainerViewModelBase;

            if (draggedFacet != null && targetContainer != null)
            {
                Container target = ((ViewModelBase)targetContainer).Model as Container;
                if (target != null && !target.ShowLock)
                {
                    FacetsMoveDragDropContext facetsMoveDragDropContext = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));

                    //// If the source and the destination Containers are same 
                    if (draggedFacet.ContainerName == targetContainerName && !draggedFacet.AllowFacetReorder)
                    {
                        // GetItemAt(Count - 1) assumes the container has at least one facet; that
                        // holds here because the dragged facet belongs to this container.
                        var lastFacet = targetContainer.ProjectFacets.GetItemAt(targetContainer.ProjectFacets.Count - 1);
                        if (draggedFacet != lastFacet)
                        {
                            ExecuteReorderCommand(facetsMoveDragDropContext.ProjectFacets, ((ProjectFacetViewModel)lastFacet).ProjectFacet, true);
                        }
                    }
                    else if (draggedFacet.Container.GetType() == targetContainer.GetType() || draggedFacet.AllowFacetMovementAcrossDiffContainer)
                    {
                        if (draggedFacet.AllowFacetMovement)
                        {
                            this.ExecuteMoveFacetCommand(facetsMoveDragDropContext.ProjectFacets, ((ViewModelBase)targetContainer).Model as Container, true);
                            // After the move the target becomes the grid selection, so the user
                            // sees the container that received the facets.
                            this.SelectedGridContainer = targetContainer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the assignment Logic
        /// </summary>
        /// <param name="instanceDataContext">The even context containing information about drager and data.</param>
        /// <param name="baseItemViewModel">target container.</param>
        private void Assign(DraggedItemsContext instanceDataContext, AEContainerViewModelBase baseItemViewModel)
        {
            MoveArgs arguments = new MoveArgs { MovedItem = new List<MoveOperationItem>() };
            List<Instance> instancesToAssign = new List<Instance>();
            List<MoveOperationItem> facetToAssign = new List<MoveOperationItem>();

            List<LazyFolderViewModel> folderViewModels =
                instanceDataContext.Items.OfType<LazyFolderViewModel>().ToList();
            // If any dragged folder has filters, every dragged folder is expanded into its
            // instances so only the filtered content is assigned; otherwise the folders themselves
            // are assigned.
            if (folderViewModels.Any(item => item.Filters.Count > 0))
            {
                foreach (var item in folderViewModels)
                {
                    instancesToAssign.AddRange(item.RetrieveHierarchicalModels().OfType<Instance>());
                }
            }
            else
            {
                var folders = folderViewModels.Select(item => (object)item.Model).OfType<Folder>();

                facetToAssign.AddRange(folders.Select(folder => new MoveOperationItem { MovedEntity = folder }));
            }

            instancesToAssign.AddRange(instanceDataContext.Items.OfType<LazyInstanceViewModel>().Select(item => (object)item.Model).OfType<Instance>());

            var facet = instanceDataContext.Items.OfType<InstanceFacetViewModel>().Select(item => item.Model).OfType<InstanceFacet>().ToList();

            // Dragged instance facets take precedence: when any are present, the dragged instances
            // are not added to the assignment.
            var assignTo = facet.Any() ? CreateArgumentForInstanceAssignment(facet) : CreateArgumentForInstanceAssignment(instancesToAssign);

            // Union drops duplicates by the item's own equality, so the same folder or instance
            // listed twice is assigned once only if MoveOperationItem equality says they match.
            var assignResult = facetToAssign.Union(assignTo);

            arguments.MovedItem.AddRange(assignResult);
            // The drop target becomes selected in both views before the command runs, so the later
            // checks work on the target container.
            SelectedContainer = baseItemViewModel;
            SelectedGridContainer = baseItemViewModel;

            if (arguments.MovedItem.Count > 0)
            {
                // Dropping on the project itself opens the container-naming path; the IsBusy check
                // stops a second drop from starting it again while one is still running, and
                // CreateContainerDialog clears the flag.
                if (this.SelectedContainer.Model is JaldeMex.ProcessExpert.Project.Project)
                {
                    if (this.SelectedContainer.IsBusy)
                    {
                        return;
                    }
                    else
                    {
                        this.SelectedContainer.IsBusy = true;
                    }
                }
                // AssignmentInProgress is cleared again by the completion handlers of the assign
                // command, or by CreateContainerDialog on the project path.
                this.selectedContainer.AssignmentInProgress = true;
                this.ExecuteAssignCommand(baseItemViewModel.Model, arguments);
            }
        }


        #endregion

        #region ContainerClasses

        /// <summary>
        /// Executes the Move Facets
        /// </summary>
        /// <param name="sourceFacets">Facets Containing Facets</param>
        /// <param name="target">target Container</param>
        /// <param name="dropAfter">Drop After True/False</param>
        public void ExecuteMoveFacetCommand(List<ProjectFacet> sourceFacets, Container target, bool dropAfter)
        {
            Container sourceContainer;

            // The source container is taken from the current selection rather than from the
            // facets, so the facets being moved must belong to the selected container; with no
            // selection or a project selected, nothing happens.
            if (this.SelectedContainer != null)
            {
                var sourceModel = this.SelectedContainer.Model;

                sourceContainer = sourceModel as Container;
            }
            else
            {
                return;
            }

            if (sourceContainer == null)
            {
                return;
            }

            MoveFacetArgs moveFacetArgs = new MoveFacetArgs();
            moveFacetArgs.SourceFacets = sourceFacets;
            moveFacetArgs.TargetContainer = target;
            moveFacetArgs.IsDropAfter = dropAfter;
            moveFacetArgs.TargetContainerKey = target.Key;
            moveFacetArgs.SourceContainerKey = sourceContainer.Key;
            moveFacetArgs.ProjectKey = sourceContainer.ParentProject.Key;
            this.frame.DomainObjectService.TryExecuteCommandUsingTrigger(target, CommandTriggers.Move, moveFacetArgs).ProceedWith(
                delegate (Result result)
                {
                    if (result != null && result.IsSuccess)
                    {
                        // The auto-generate step runs only after a successful move and is queued
                        // at ContextIdle, so it starts once the UI has finished processing the
                        // move.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            var invocation = this.frame.DomainObjectService.ExecuteCommand(new AutoGenerateForMovedFacets() { SourceContainer = sourceContainer.Key, TargetContainer = target.Key });
                            Helper.SubscribeToFeedback(this.frame, invocation);
                        }));
                    }

                    return;
                });

        }
        #endregion

        #region FeedBackService

        /// <summary>
        /// Processes command feedback service requests.
        /// </summary>
        /// <param name="feedback">A feedback request instance.</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            if (feedback is AutoAssignmentFeedbackRequest)
            {
                // The prompt runs synchronously on the UI thread because feedback can arrive on
                // another thread and the reply must be posted after the user answers.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    AutoAssignmentFeedbackReply result = new AutoAssignmentFeedbackReply { RequestGuid = feedback.RequestGuid };
                    string caption = string.Format(System.Globalization.CultureInfo.CurrentCulture, ProjectTextResources.AutoAssignmentTitle);
                    var messageResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                   this.Frame,
                                   // message
                                   ProjectTextResources.NotificationMessageForAutoAssign + "\n" +
                                   ProjectTextResources.ConfirmationOnYes + "\n" + ProjectTextResources.ConfirmationOnNo,
                           caption,
                           "Project",
                          MessageBoxButton.YesNoCancel,
                          MessageBoxImage.Question,
                          MessageBoxResult.Cancel,
                                   null, null);
                    // Yes asks for a retry, No continues without it, and Cancel aborts; any other
                    // result is posted with none of the three flags set.
                    if (messageResult == MessageBoxResult.Cancel)
                    {
                        result.IsCancel = true;
                    }
                    else if (messageResult == MessageBoxResult.No)
                    {
                        result.Continue = true;
                    }
                    else if (messageResult == MessageBoxResult.Yes)
                    {
                        result.Retry = true;
                    }
                    this.frame.DomainObjectService.PostFeedback(result);
                }));
            }
        }

        #endregion

        #region IDndTarget
        //// We are using the CanDrop() part of the DND. Though we discussed DND as best fit, but since this
        //// part was already in existence in the code we chose to go ahead with it. Ideally DND should be used.
        /// <summary>
        /// Determines whether the specified drag source can be dropped into the current drop target.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information associated with the current drag drop operation.</param>
        /// <returns>
        /// The drag status that will be used for delivering appropriate feedback or visual cues to the user.
        /// </returns>
        public virtual DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var result = new DragStatus
            {
                Effects = DragDropEffects.None,
                DragDropValid = false,
                ShowInformation = true
            };

            // Each cast gives null when the object is of another type; the checks below use those
            // nulls to tell a drop on a container row from a drop on the pane itself.
            AEContainerViewModelBase dropTarget = dragDropInformation.DropTarget as AEContainerViewModelBase;
            ContainersPaneViewModel dropHandler = dragDropInformation.DropHandler as ContainersPaneViewModel;
            AEContainerViewModelBase dragSource = dragDropInformation.DragSource as AEContainerViewModelBase;

            HandleCanDrop(dragDropInformation, dragSource, dropTarget, result);

            // The checks below run only when the drop is not blocked; each later rule can overturn
            // an allowance given earlier, so their order matters.
            if (!CanDropBlockMovingItems(dragDropInformation, dropTarget, result, dropHandler))
            {
                ProjectFacetViewModel draggedFacet = dragDropInformation.DragSource as ProjectFacetViewModel;
                IDataObject data = dragDropInformation.Data;
                if (data != null)
                {
                    FacetsMoveDragDropContext facetMoveContext = (FacetsMoveDragDropContext)data.GetData(typeof(FacetsMoveDragDropContext));
                    DraggedItemsContext instanceDataContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
                    if ((instanceDataContext != null && instanceDataContext.UiContext == "AssignmentEditor") || (facetMoveContext != null && facetMoveContext.ProjectFacets.Any()))
                    {
                        DragDropHelper.AllowToMove(result);
                    }

                    // A facet dropped on empty pane space is refused when the pane's model is a
                    // container from another project than the facet.
                    if (dropTarget == null && dropHandler != null && draggedFacet != null)
                    {
                        Container containerViewModel = ((ViewModelBase)dropHandler)?.Model as Container;
                        if (containerViewModel != null &&
                            containerViewModel.ParentProject.Identifier != draggedFacet.ProjectFacet.Parent.ParentProject.Identifier)
                        {
                            DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
                        }
                    }

                    if (draggedFacet != null && dropTarget != null)
                    {
                        // IsMoveAllowed returns true when the move must be refused, so a true
                        // result here blocks the drop.
                        var moveAllowed = IsMoveAllowed(draggedFacet, dropTarget);
                        if (moveAllowed)
                        {
                            DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
                        }
                    }
                }
            }
            return result;
        }

        private static void HandleCanDrop(DragDropInformation dragDropInformation,
            AEContainerViewModelBase dragSource,
            AEContainerViewModelBase dropTarget,
            DragStatus result
            )
        {
            // Allow containers to be dragged within containers section, not in accordion groups also.
            if (dragSource != null && dropTarget != null)
            {
                Container containerViewModel = dragSource.Model as Container;

                // Same Project
                Container targetContainer = dropTarget.Model as Container;
                if (containerViewModel != null && targetContainer != null &&
                    containerViewModel.ParentProject.Identifier == targetContainer.ParentProject.Identifier &&
                    !IsDroppingOnSelectedItems(dragDropInformation))
                {
                    DragDropHelper.AllowToMove(result);
                }
                else
                {
                    DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
                }
            }
            else if (dragSource != null)
            {
                DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
            }
        }

        /// <summary>
        /// Determines whether [is moving item(s) to parent container] [the specified drop target].
        /// </summary>
        /// <param name="sourceFacet">source facet.</param>
        /// <param name="dropTarget">target container</param>
        /// <returns>
        ///   <c>true</c> if [is moving item(s) to parent container] [the specified drop target]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsMoveAllowed(ProjectFacetViewModel sourceFacet, AEContainerViewModelBase dropTarget)
        {
            // True means refuse: the facet cannot be moved, the target is its own container, the
            // target's model type differs from the facet's parent, or the target belongs to
            // another project; the cast to Container assumes the target's model is a Container.
            return !sourceFacet.AllowFacetMovement || sourceFacet.ContainerName == dropTarget.Identifier || ((ViewModelBase)dropTarget).Model.GetType() != sourceFacet.ProjectFacet.Parent.GetType() || ((Container)((ViewModelBase)dropTarget).Model).ParentProject.Identifier != sourceFacet.ProjectFacet.Parent.ParentProject.Identifier;
        }

        /// <summary>
        /// check dragged item and drop target and stop if item shoud no be droped to target
        /// </summary>
        /// <param name="dragDropInformation">drag drop args</param>
        /// <param name="dropTarget">drop target container</param>
        /// <param name="result">drag event result</param>
        /// <param name="dropHandler">drop handler</param>
        /// <returns>bool is operation aborted</returns>
        private static bool CanDropBlockMovingItems(DragDropInformation dragDropInformation, AEContainerViewModelBase dropTarget, DragStatus result, ContainersPaneViewModel dropHandler)
        {
            bool isBlocked = false;
            // if target container does not support facet drag and drop and drop target is container break operation (method)
            if (dropTarget != null && !dropTarget.CanDropFacetItems())
            {
                BlockMovingItems(result, dragDropInformation, true);
                isBlocked = true;
            }
            else if (dropTarget == null && dropHandler != null)
            {
                //// if target container is selected but null, block operation and abort drag (method)
                if (dropHandler.SelectedContainer == null)
                {
                    BlockMovingItems(result, dragDropInformation, false);
                    isBlocked = true;
                }
                else if (dropHandler.SelectedContainer != null && !dropHandler.SelectedContainer.CanDropFacetItems())
                {
                    BlockMovingItems(result, dragDropInformation, true);
                    isBlocked = true;
                }
            }

            return isBlocked;
        }

        /// <summary>
        /// Called when a drag operation starts; updates the drop header text for assignment drags.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public void OnDragStarted(DragDropInformation dragDropInformation)
        {
            IDataObject data = dragDropInformation.Data;
            if (data != null)
            {
                DraggedItemsContext instanceDataContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
                if (instanceDataContext != null && instanceDataContext.UiContext == "AssignmentEditor")
                {
                    this.DragInProgress = true;

                    bool isFolderAvailable = instanceDataContext.Items.Any(item => item is LazyFolderViewModel);
                    bool isInstanceAvailable = instanceDataContext.Items.Any(item => item is LazyInstanceViewModel);

                    // The non-short-circuit & gives the same result here because both operands are
                    // plain bools already computed.
                    if (isFolderAvailable & isInstanceAvailable)
                    {
                        this.AssignmentsHeaderText = ProjectTextResources.FoldersAndInstancesDropHeader;
                    }
                    else if (isInstanceAvailable)
                    {
                        this.AssignmentsHeaderText = ProjectTextResources.OnlyInstancesDropHeader;
                    }
                    else if (!isFolderAvailable)
                    {
                        this.AssignmentsHeaderText = ProjectTextResources.OnlyFacetsDropHeader;
                    }
                    else
                    {
                        this.AssignmentsHeaderText = ProjectTextResources.OnlyFoldersDropHeader;
                    }
                }
            }
        }

        /// <summary>
        /// Called when a drop has been handled.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public void OnDropHandled(DragDropInformation dragDropInformation)
        {
            this.DragInProgress = false;
        }

        /// <summary>
        /// Called when a drag drop operation has been aborted.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public void OnDragDropAborted(DragDropInformation dragDropInformation)
        {
            this.DragInProgress = false;
        }

        /// <summary>
        /// Handles drop operation
        /// Checks Object(s) being dragged and internally calls
        /// appropriate method to handle different types of
        /// objects being dragged 
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            var dropTarget = dragDropInformation.DropTarget;

            //// target container viewmodel created
            AEContainerViewModelBase baseItemViewModel = dropTarget as AEContainerViewModelBase;

            // A drop on the pane itself goes to the currently selected container; with no
            // selection nothing happens.
            if (baseItemViewModel == null && dropTarget is ContainersPaneViewModel)
            {
                baseItemViewModel = this.selectedContainer;
            }

            // check for drag source in dragged facet viewmodel and
            // if found any other call method to move facets to new container
            IDataObject data = dragDropInformation.Data;
            if (data != null && baseItemViewModel != null)
            {
                DraggedItemsContext instanceDataContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;

                // Items dragged from the assignment editor are assigned; every other drop is
                // treated as a facet move, and MoveFacets ignores it when the source is not a
                // facet.
                if (instanceDataContext != null && instanceDataContext.UiContext == "AssignmentEditor" && baseItemViewModel != null)
                {
                    this.Assign(instanceDataContext, baseItemViewModel);
                }
                else
                {
                    this.MoveFacets(dragDropInformation, baseItemViewModel.Identifier);
                }

                var dragsource = dragDropInformation.DragSource as AEContainerViewModelBase;

                ContainersMoveDragDropContext containersMoveDragDropContext = (ContainersMoveDragDropContext)data.GetData(typeof(ContainersMoveDragDropContext));
                if (containersMoveDragDropContext != null && containersMoveDragDropContext.Containers.Any())
                {
                    // Containers are reordered only within one project; the cast expects a
                    // container as drag source, and the reorder is placed after the target only
                    // when the drop position is After.
                    if (((Container)dragsource?.Model).ParentProject.Identifier == ((Container)baseItemViewModel.Model).ParentProject.Identifier)
                    {
                        ExecuteReorderCommand(containersMoveDragDropContext.Containers, baseItemViewModel.Model as Container, dragDropInformation.CurrentDropPosition == DragDropPosition.After);
                    }
                }
            }
        }

        /// <summary>
        /// Handles Browser mode switching . Needed as Switching from the TreeView to GridView and vice-versa 
        /// needs to be handled separately.
        /// </summary>
        /// <param name="obj"> New BrowserMode (GridView/TreeView)</param>
        private void OnBrowserModeSwitched(BrowserModeEventArgs obj)
        {
            // The mode has already changed when this runs: TreeView here means the user has just
            // left the grid, so the grid selection becomes the selected container, and the reverse
            // for a switch into the grid.
            if (this.ContainerBrowserItemsControlMode == BrowserItemsControlMode.Tree)
            {
                // The as-cast yields null when the grid selection is not an
                // AEContainerViewModelBase, and ChangeSelectedContainer then clears the selection.
                this.ChangeSelectedContainer((this.SelectedGridContainer as AEContainerViewModelBase));
            }
            else if (this.SelectedTreeContainer as BaseContainerViewModel != null)
            {
                this.ChangeSelectedContainer(this.Containers.FirstOrDefault(p
                    => p.Identifier == (this.SelectedTreeContainer as BaseContainerViewModel)?.Identifier));
            }
            else
            {
                this.SelectedContainer = null;
                // The setter raises no change when the value is already null or the mode is tree,
                // so the notification is raised here explicitly.
                this.RaiseViewModelPropertyChanged(() => this.SelectedContainer);
            }
        }

        /// <summary>
        /// Allow multiple container selection
        /// </summary>
        private void OnAllowMultipleSelectionChanged()
        {
            // The grid view model exists only while multiple selection is allowed; turning it off
            // sets GridDataViewModel to null, and Commands and GetData read it without a null
            // check.
            this.GridDataViewModel = this.AllowMultipleSelection ? new GridViewDataControlViewModel(null, this) : null;

            if (this.AllowMultipleSelection)
            {
                // Input goes through the grid's command only while the grid view model exists;
                // when multiple selection is turned off the previous InputCommand is kept.
                this.InputCommand = this.GridDataViewModel.InputCommand;
            }
        }

        /// <summary>
        /// Changes the selected container from context menu selections.
        /// </summary>
        /// <param name="value"> New Container selected.</param>
        private void ChangeSelectedContainer(AEContainerViewModelBase value)
        {
            // Maintain the filters and sorts that were previously on the container before getting changed.
            if (this.selectedContainer != null)
            {
                // Remember the outgoing container's sort and filter descriptors and its
                // Sorted/Filtered flags, so the next selected container opens with the same view;
                // the backups start empty and isFacetSorted starts true, so the first selection
                // restores no descriptors but still sets Sorted.
                this.sortDescriptorBackup = this.selectedContainer.ProjectFacets.SortDescriptors.ToList();
                this.filterDescriptorBackup = this.selectedContainer.ProjectFacets.FilterDescriptors.ToList();
                this.isFacetSorted = this.selectedContainer.Sorted;
                this.isFacetFiltered = this.selectedContainer.Filtered;
                this.selectedContainer.SelectAllMode = false;
            }

            // Unset the Instance if selection changes
            this.selectedContainer?.ProjectFacets?.UnsetInstance();

            // Update the Selected container
            this.selectedContainer = value;

            // Initialize FacetData if the selected container is not null
            if (this.selectedContainer != null)
            {
                this.selectedContainer.ProjectFacets.RequestedIndex = -1;
                // LoadFacets resets AssignmentInProgress, so the flag is read here and written
                // back after loading; without this, selecting the target container in the middle
                // of an assignment would lose its in-progress state.
                var isAssignmentInProgress = this.selectedContainer.AssignmentInProgress;

                // Load container facets
                this.selectedContainer.LoadFacets();
                // Loading the container facets resets "AssignmentInProgress", which must not happen
                // when switching between containers during an assignment, so the previous state is restored.
                this.selectedContainer.AssignmentInProgress = isAssignmentInProgress;
            }

            // The change is raised before the descriptors are restored, so bindings first see the
            // container with its own loaded sort and filter, then the restored ones are added.
            this.RaiseViewModelPropertyChanged(() => this.SelectedContainer);
            if (this.SelectedContainer != null)
            {
                // Set the same filter and sort Descriptors that the user had earlier chosen.
                if (sortDescriptorBackup.Any())
                {
                    this.SelectedContainer.ProjectFacets.SortDescriptors.Clear();
                }

                if (filterDescriptorBackup.Any())
                {
                    this.SelectedContainer.ProjectFacets.FilterDescriptors.Clear();
                }

                this.SelectedContainer.ProjectFacets.SortDescriptors.AddRange(sortDescriptorBackup);
                this.SelectedContainer.ProjectFacets.FilterDescriptors.AddRange(filterDescriptorBackup);
                this.selectedContainer.Sorted = isFacetSorted;
                this.selectedContainer.Filtered = isFacetFiltered;
            }
        }

        /// <summary>
        /// Changes the container data view.
        /// </summary>
        private void ChangeContainerDataView()
        {
            if (this.ContainerBrowserItemsControlMode == BrowserItemsControlMode.Tree)
            {
                this.ContainerBrowserItemsControlMode = BrowserItemsControlMode.Grid;
                this.ContainerTooltip = ProjectTextResources.ChangeToGridView;
                this.ContainerSwitchGeometry = Application.Current.FindResource("CollectionDetail") as Geometry;
            }
            else
            {
                this.ContainerBrowserItemsControlMode = BrowserItemsControlMode.Tree;
                this.ContainerTooltip = ProjectTextResources.ChangeToTreeView;
                this.ContainerSwitchGeometry = Application.Current.FindResource("CollectionTree") as Geometry;
            }
        }
        /// <summary>
        /// Is Dropping on Selected Items
        /// </summary>
        /// <param name="dragDropInformation">DND information</param>
        /// <returns><c>true</c> if the drop target is one of the dragged containers; otherwise, <c>false</c>.</returns>
        private static bool IsDroppingOnSelectedItems(DragDropInformation dragDropInformation)
        {
            IDataObject data = dragDropInformation.Data;
            ContainersMoveDragDropContext droppedData = (ContainersMoveDragDropContext)data.GetData(typeof(ContainersMoveDragDropContext));
            // This expects a ContainersMoveDragDropContext in the data and a container as drop
            // target; HandleCanDrop calls it only when both drag source and drop target are
            // containers.
            return droppedData.Containers.Any(movedContainer => movedContainer.Identifier == ((AEContainerViewModelBase)dragDropInformation.DropTarget).Identifier);
        }

        #endregion

        #region ExtensionPoints
        //// These methods are called from the UI when the Browser Mode changes i.e. from Grid to Tree 
        //// and Vice - versa.
        /// <summary>
        /// Gets AssignmentViewer data context.
        /// </summary>
        /// <param name="calculateContainerNameResult">containers name calculated by the server.</param>
        /// <returns>An instance of AssignmentViewerViewModel.</returns>
        public virtual AssignmentViewerViewModel GetDataContext(CalculateContainerNameResult calculateContainerNameResult)
        {
            return null;
        }

        /// <summary>
        /// Execute reorder command
        /// </summary>
        /// <param name="sourceContainers">List of containers that are going to be reodered.</param>
        /// <param name="target">Target container(s) to reorder.</param>
        /// <param name="dropAfter">Indicates if move should be done before or after the target container.</param>
        public virtual void ExecuteReorderCommand(List<Container> sourceContainers, Container target, bool dropAfter)
        {
        }

        /// <summary>
        /// Execute reorder command
        /// </summary>
        /// <param name="sourceFacets">List of facets that are going to be reodered.</param>
        /// <param name="target">Target facet(s) to reorder.</param>
        /// <param name="dropAfter">Indicates if move should be done before or after the target facet.</param>
        public virtual void ExecuteReorderCommand(List<ProjectFacet> sourceFacets, ProjectFacet target, bool dropAfter)
        {
        }

        /// <summary>
        /// This is an abstract method to create a new container.
        /// </summary>
        /// <param name="instances">The list of Instances.</param>
        /// <param name="folders">The list of Folders.</param>
        /// <param name="facets">The list of Instance facets.</param>
        public virtual void ExecuteContainerNameCommand(List<ApplicationInstance> instances, List<Folder> folders, List<InstanceFacet> facets)
        {
        }

        /// <summary>
        /// Executes the assign command.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="moveArguments">The move operation arguments.</param>
        public void ExecuteAssignCommand(object item, CommandTriggerArgs moveArguments)
        {
            if (item is JaldeMex.ProcessExpert.Project.Project)
            {
                // Instances case.
                List<ApplicationInstance> instances =
                    ((MoveArgs)moveArguments).MovedItem.Select(mi => mi.MovedEntity).OfType<ApplicationInstance>()
                        .ToList();
                List<Folder> folders =
                    ((MoveArgs)moveArguments).MovedItem.Select(mi => mi.MovedEntity).OfType<Folder>().ToList();
                List<InstanceFacet> instanceFacets =
                    ((MoveArgs)moveArguments).MovedItem.Select(mi => mi.MovedEntity).OfType<InstanceFacet>().ToList();
                // A project target leads to container naming instead of a direct assign, with the
                // moved entities split into instances, folders and instance facets.
                this.ExecuteContainerNameCommand(instances, folders, instanceFacets);
            }
            else
            {
                // ReassignToContainer
                Assign assignCommand = new Assign { ProjectKey = this.project.Key, Arguments = moveArguments };
                // Any other target must be an entity with a Key; its key names the container the
                // items are assigned to.
                assignCommand.ContainerKey = ((Data.Entity)item).Key;

                var invocation = this.Frame.DomainObjectService.ExecuteCommand(assignCommand);

                invocation.ProceedWith(result =>
                {
                    if (result != null && result.IsSuccess)
                    {
                        // After a successful assign, auto-generation runs for the target container
                        // only.
                        Helper.HandleContainersForAutoGenerate(new List<long> { assignCommand.ContainerKey }, this.Frame, false);
                    }

                });

                // Since we know the command has feedback, we subscribe to the feedback generated.
                invocation.Subscribe(this.ProcessCommandFeedback);

                // This is the code that gets called after the invocation has completed.
                invocation.OnInvocationCompleted(() =>
                {
                    if (invocation.Result.IsSuccess)
                    {
                        ResultObject<AssignResult> assignResult = invocation.Result as ResultObject<AssignResult>;
                        // A successful assign can still return a message; it is shown as a warning
                        // when the assign finished with warnings and as an error otherwise.
                        if (assignResult != null && !string.IsNullOrEmpty(assignResult.Result.Message))
                        {
                            string caption = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1}", this.project.Identifier, ProjectTextResources.Assign);
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                            this.Frame,
                                            assignResult.Result.Message,
                                            caption,
                                            "Project",
                                            MessageBoxButton.OK,
                                            assignResult.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error,
                                            MessageBoxResult.OK,
                                            null, null);
                        }
                    }
                    else
                    {
                        // On failure the flag is cleared on the container whose key matches the
                        // target, because the result carries no container key.
                        AEContainerViewModelBase containerVM = this.Containers.FirstOrDefault(container => (container.Model as Container)?.Key == ((Data.Entity)item).Key);
                        if (containerVM != null)
                        {
                            containerVM.AssignmentInProgress = false;
                        }
                    }
                });

                //// Resets the assignment state of the target container once the busy status has been handled.
                invocation.PostInvocationCompleteHandleBusyStatus(() =>
                {
                    // This clears the flag on the container named in the result once the busy
                    // status has been handled, so it also runs for containers that are not the
                    // original drop target.
                    ResultObject<AssignResult> assignResult = invocation.Result as ResultObject<AssignResult>;
                        if(assignResult != null)
                    {
                        AEContainerViewModelBase containerVM = this.Containers.FirstOrDefault(container => (container.Model as Container)?.Key == assignResult.Result.ContainerKey);
                        if (containerVM != null)
                            containerVM.AssignmentInProgress = false;
                    }
                }, true);
            }
        }

        /// <summary>
        /// Creates the dialog for container naming.
        /// </summary>
        /// <param name="result">The calculate container name result.</param>
        /// <param name="hasFacetsOnly">Whether only facets are being assigned.</param>
        public void CreateContainerDialog(CalculateContainerNameResult result, bool hasFacetsOnly)
        {
            var calculateContainerNameResult = result;

            //// Assignment viewer is not modal dialog anymore and that's why Busy sign will be seen in other menus, if they are accessed while assignment viewer is open.
            //// Programmatically turning respective flags (both on parent project and container level) down to eliminate this inconsistency
            AEContainerViewModelBase projContainerVM = this.Containers.FirstOrDefault(x => x.Model is JaldeMex.ProcessExpert.Project.Project);
            if (projContainerVM != null)
            {
                projContainerVM.IsBusy = false;
                projContainerVM.AssignmentInProgress = false;
            }

            if (calculateContainerNameResult != null)
            {
                CommandProcessing.ProcessAssignmentViewer(this, calculateContainerNameResult, hasFacetsOnly);
            }
        }

        /// <summary>
        /// Creates the argument for instance assignment.
        /// </summary>
        /// <param name="droppedItems">The dropped items.</param>
        /// <returns>A list of move operation items.</returns>
        private static IEnumerable<MoveOperationItem> CreateArgumentForInstanceAssignment(IEnumerable<BaseEntity> droppedItems)
        {
            // The cast fails if an item is not a Data.Entity; callers pass instances or instance
            // facets.
            List<MoveOperationItem> assignTo = droppedItems.Select(instance => new MoveOperationItem { MovedEntity = (Data.Entity)instance }).ToList();
            return assignTo;
        }

        /// <summary>
        /// Block moving items
        /// </summary>
        /// <param name="result">result object</param>
        /// <param name="dragDropInformation">dnd information</param>
        /// <param name="containerSelected">contaainer selected or not</param>
        private static void BlockMovingItems(DragStatus result, DragDropInformation dragDropInformation, bool containerSelected)
        {
            IDataObject data = dragDropInformation.Data;
            if (data != null)
            {
                result.Effects = DragDropEffects.None;
                result.DragDropValid = false;
                result.ShowInformation = true;

                DraggedItemsContext instanceDataContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;

                // if dragged elemnt is from assignment editor
                if (instanceDataContext != null && instanceDataContext.UiContext == "AssignmentEditor")
                {

                    bool isFolderAvailable = instanceDataContext.Items.Any(item => item is LazyFolderViewModel);
                    bool isInstanceAvailable = instanceDataContext.Items.Any(item => item is LazyInstanceViewModel);

                    // A single dragged item gets a message that names it; the checks then go from
                    // mixed folders and instances down to facets only, with the container-selected
                    // and no-container wording chosen by containerSelected.
                    if (isFolderAvailable && instanceDataContext.Items.Count == 1)
                    {
                        DragIfSingleFolderIsSelected(result, containerSelected, instanceDataContext);
                    }
                    else if (isInstanceAvailable && instanceDataContext.Items.Count == 1)
                    {
                        // With one item and no folder among them, the single item can still be a
                        // facet, and then the as-cast gives null; the facet case is reached only
                        // by the later branches when no instance is present either.
                        var firstItem = instanceDataContext.Items.First() as LazyInstanceViewModel;

                        result.Information = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                        containerSelected ? ProjectTextResources.ItemAssignmentWarning : ProjectTextResources.ItemAssignmentWarning_NC,
                        firstItem.Identifier);
                    }
                    else if (isFolderAvailable & isInstanceAvailable)
                    {
                        GetResultInformation(result,
                            containerSelected,
                            ProjectTextResources.FoldersAndInstancesAssignmentWarning,
                            ProjectTextResources.FoldersAndInstancesAssignmentWarning_NC);
                    }
                    else if (isInstanceAvailable)
                    {
                        GetResultInformation(result,
                            containerSelected,
                            ProjectTextResources.OnlyInstancesAssignmentWarning,
                            ProjectTextResources.OnlyInstancesAssignmentWarning_NC);
                    }
                    else if (!isFolderAvailable && containerSelected)
                    {
                        ProcessDraggedFacetsOnly(result, instanceDataContext);
                    }
                    else if (!isFolderAvailable && !containerSelected)
                    {
                        DragItemsWithFacetsOnly(result, instanceDataContext);
                    }
                    else
                    {
                        GetResultInformation(result,
                            containerSelected,
                            ProjectTextResources.OnlyFoldersAssignmentWarning,
                            ProjectTextResources.OnlyFoldersAssignmentWarning_NC);
                    }
                }
            }
        }

        /// <summary>
        /// Drag if single folder is selected.
        /// </summary>
        /// <param name="result">result content</param>
        /// <param name="containerSelected">container selected or not</param>
        /// <param name="instanceDataContext">instance context</param>
        private static void DragIfSingleFolderIsSelected(DragStatus result, bool containerSelected, DraggedItemsContext instanceDataContext)
        {
            var firstItem = instanceDataContext.Items.First() as LazyFolderViewModel;

            result.Information = String.Format(System.Globalization.CultureInfo.CurrentCulture,
            containerSelected ? ProjectTextResources.ItemAssignmentWarning : ProjectTextResources.ItemAssignmentWarning_NC,
            firstItem.Identifier);
        }

        /// <summary>
        /// Drag items without container
        /// </summary>
        /// <param name="result">result object</param>
        /// <param name="instanceDataContext">instance context</param>
        private static void DragItemsWithFacetsOnly(DragStatus result, DraggedItemsContext instanceDataContext)
        {
            result.Information = ProjectTextResources.OnlyFacetsAssignmentWarning_NC;
            if (instanceDataContext.Items.Count == 1)
            {
                // This expects the single item to be an InstanceFacetViewModel; the branch is
                // reached only when no folder or instance is among the dragged items.
                var firstItem = instanceDataContext.Items.First() as InstanceFacetViewModel;
                result.Information = String.Format(System.Globalization.CultureInfo.CurrentCulture, ProjectTextResources.ItemAssignmentWarning_NC, firstItem.Identifier);
            }
        }

        /// <summary>
        /// Process Dragged Facets Only
        /// </summary>
        /// <param name="result">Result object</param>
        /// <param name="instanceDataContext">Instance context.</param>
        private static void ProcessDraggedFacetsOnly(DragStatus result, DraggedItemsContext instanceDataContext)
        {
            result.Information = ProjectTextResources.OnlyFacetsAssignmentWarning;
            if (instanceDataContext.Items.Count == 1)
            {
                var firstItem = instanceDataContext.Items.First() as InstanceFacetViewModel;
                result.Information = String.Format(System.Globalization.CultureInfo.CurrentCulture, ProjectTextResources.ItemAssignmentWarning, firstItem.Identifier);
            }
        }

        /// <summary>
        /// Displays warning message.
        /// </summary>
        /// <param name="result">result content</param>
        /// <param name="containerSelected">value id box is checked</param>
        /// <param name="trueString">string when box is filled</param>
        /// <param name="falseString">string when box is empty</param>
        private static void GetResultInformation(DragStatus result, bool containerSelected, string trueString, string falseString)
        {
            result.Information = containerSelected
            ? trueString
            : falseString;
        }
        #endregion

        #region DropHandler
        /// <summary>
        /// Gets the drag over information
        /// </summary>
        /// <returns>The drag status</returns>
        /// <param name="feedback">The feedback event arguments</param>
        /// <param name="dragDropInformation">The drag drop information</param>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            var result = this.CanDrop(dragDropInformation);
            if (result.DragDropValid)
            {
                // The top 10 units of the row mean Before, anything lower means After; for example
                // Y = 4.0 gives Before and Y = 12.5 gives After.
                var position = feedback.RelativePointToOriginalSource.Y <= 10.0
                    ? DragDropPosition.Before
                    : DragDropPosition.After;

                result.DropPosition = position;
                
                var dragSource = dragDropInformation.DragSource as AEContainerViewModelBase;
                var dropTargetAsContainer = dragDropInformation.DropTarget as AEContainerViewModelBase;

                if (dragSource != null && dropTargetAsContainer != null)
                {
                    // Reached only for a container dragged onto a container, where the data holds
                    // a ContainersMoveDragDropContext; the text lists the dragged identifiers,
                    // then the position and the target, for example "A,B" then "After C".
                    var moveContainers = ((ContainersMoveDragDropContext)dragDropInformation.Data.GetData(typeof(ContainersMoveDragDropContext))).Containers;

                    var sb = new StringBuilder();
                    foreach (var container in moveContainers)
                    {
                        sb.Append(container.Identifier);
                        sb.Append(",");
                    }
                    var moveContainerString = sb.ToString().TrimEnd(',');

                    var sbInformation = new StringBuilder();
                    sbInformation.Append(ProjectTextResources.DropText);
                    sbInformation.Append(' ');
                    sbInformation.Append(moveContainerString);
                    sbInformation.AppendLine();
                    sbInformation.Append(position);
                    sbInformation.Append(' ');
                    sbInformation.Append(((AEContainerViewModelBase)dragDropInformation.DropTarget).Identifier);
                    result.Information = sbInformation.ToString();

                    result.ShowInformation = true;
                    result.DragDropValid = true;
                    result.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                result.DragDropValid = false;
            }

            return result;
        }

        #endregion

        #region IDeletor

        /// <summary>
        /// Deletes the items through the delete command; the items show busy until it completes.
        /// </summary>
        public void Delete(IList<IDeletable> itemsToDelete, UserCommand deleteCommand)
        {
            var busyItems = itemsToDelete.OfType<IBusyIndicator>().ToList();
            foreach (var busyItem in busyItems)
            {
                busyItem.IsBusy = true;
            }

            Frame.DomainObjectService.ExecuteCommand(deleteCommand)
                .OnInvocationCompleted(() =>
                {
                    foreach (var busyItem in busyItems)
                    {
                        busyItem.IsBusy = false;
                    }
                });
        }

        #endregion

        #region DrapSource

        /// <summary>
        /// Gets the object that sould be transfered in the drag operation indicated by the drag drop information.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information</param>
        /// <returns>The transfer object</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            IDataObject data = null;

            if (dragDropInformation.DragSource is ProjectFacetViewModel)
            {
                FacetsMoveDragDropContext dragDropContext = new FacetsMoveDragDropContext();
                data = new DataObject();

                // Facet drags carry every facet selected in the grid of the selected container,
                // not only the facet under the pointer.
                foreach (var selectedFacetViewModel in SelectedContainer.GridDataViewModel.SelectedInstances.OfType<ProjectFacetViewModel>())
                {
                    dragDropContext.ProjectFacets.Add((ProjectFacet)selectedFacetViewModel.Model);
                }

                data.SetData(typeof(FacetsMoveDragDropContext), dragDropContext);
            }
            else if (dragDropInformation.DragSource is AEContainerViewModelBase)
            {
                ContainersMoveDragDropContext dragDropContext = new ContainersMoveDragDropContext();
                data = new DataObject();

                // Container drags carry every container selected in the pane's grid; this needs
                // GridDataViewModel, which exists only while multiple selection is allowed.
                foreach (var selectedFacetViewModel in GridDataViewModel.SelectedInstances.OfType<AEContainerViewModelBase>())
                {
                    dragDropContext.Containers.Add((Container)selectedFacetViewModel.Model);
                }

                data.SetData(typeof(ContainersMoveDragDropContext), dragDropContext);
            }

            return data;
        }

        /// <summary>
        /// Determines whether the drag source can be dragged in the specified drag drop information.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information associated with the current drag drop operation.</param>
        /// <returns>The drag status that will be used for delivering appropriate feedback or visual cues to the user.</returns>
        public virtual DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus result = new DragStatus();
            var data = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));

            var strSelItems = new StringBuilder();
            if (data != null)
            {
                foreach (ProjectFacet currentItem in data.ProjectFacets)
                {
                    strSelItems.AppendLine(currentItem.Identifier);
                }
            }

            // A drag is always allowed as a move; the information text lists the dragged facets
            // one per line, and is empty when no facet context is present.
            result.DragDropValid = true;
            result.Effects = DragDropEffects.Move;
            result.ShowInformation = true;
            result.Information = strSelItems.ToString();
            result.Information = result.Information.TrimEnd();

            return result;
        }

        /// <summary>
        /// Determines whether this drag source can handle dragging for the indicated drag source.
        /// </summary>
        /// <param name="dragSource">The drag source</param>
        /// <returns>
        ///   <c>true</c> if this drag source can handle the drag process; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }

        #endregion
        /// <summary>
        /// Implements IFilterDistinctValuesIncludeExclude.IncludeExcludeDistinctValues.
        /// Removes negative values from the arguments available for inclusion/exclusion.
        /// </summary>
        /// <param name="uniqueName">Name of column.</param>
        /// <param name="distinctValues">Values available for inclusion/exclusion.</param>
        /// <returns>Values available for inclusion/exclusion with no negative values.</returns>
        public IEnumerable IncludeExcludeDistinctValues(string uniqueName, IEnumerable distinctValues)
        {
            if (uniqueName.Equals(ContainerOrderColumnUniqueName, StringComparison.Ordinal) && distinctValues != null)
            {
                // The order column lists only values of 0 or more in its include/exclude filter;
                // its values are expected to be Int32, and the filter is applied lazily when the
                // result is enumerated.
                distinctValues = distinctValues.Cast<Int32>().Where(x => x >= 0);
            }
            return distinctValues;
        }

        private bool isFacetSorted = true;
        private IList<Telerik.Windows.Data.ISortDescriptor> sortDescriptorBackup = new List<Telerik.Windows.Data.ISortDescriptor>();
        private IList<Telerik.Windows.Data.IFilterDescriptor> filterDescriptorBackup = new List<Telerik.Windows.Data.IFilterDescriptor>();

        /// <summary>
        /// Clean up managed resources
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Drops are turned off and the global listener is removed before the containers are
            // disposed, so no drag event reaches containers that are being disposed.
            this.AllowOnlyDrop = false;
            DragDropService.RemoveGlobalListener(this);

            // Dispose the containers to avoid the memory leak
            foreach (var container in this.Containers)
            {
                container.Dispose();
            }

            this.selectedContainer = null;
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Busy status notification
        /// </summary>
        public void SuspendBusyIndicator()
        {
            this.IsBusy = false;
        }

        /// <summary>
        /// Busy status notification
        /// </summary>
        public void ResumeBusyIndicator()
        {
            this.IsBusy = true;
        }

        /// <summary>
        /// Used for updating the containerManager UI component when a model property is change.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an Identifier change rebuilds the title, which shows the project identifier
            // followed by the containers label.
            if (e.PropertyName == "Identifier")
            {
                this.TitleBarText = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "{0} - {1}",
                    this.project.Identifier,
                    ProjectTextResources.Containers);
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
