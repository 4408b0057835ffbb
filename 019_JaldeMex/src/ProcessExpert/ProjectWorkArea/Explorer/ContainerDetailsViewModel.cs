/*
 * Backs an explorer pane that shows containers and their facets as either a tree or a grid, and
 * lets the user select a container, switch views and drag containers and facets around. Setting
 * SelectedContainer hands off to ChangeSelectedContainer, which carries the previous container's
 * sort and filter descriptors and flags over to the new one through backup fields. Drag-and-drop
 * runs through GetData (packs the dragged facets), CanDrag and CanDrop with GetDragOverInformation
 * (judge validity and feedback) and OnDrop (turns a drop into a reorder or move).
 * BrowserItemsControlMode is shared state: Grid mode refuses container drags and drops onto
 * containers, and only Grid mode accepts a non-container selection.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Acts as both drag source and drop target for the explorer items, and also answers contextual
    /// help and notification requests; several of these members are empty or virtual hooks for
    /// derived explorers.
    /// </summary>
    public class ContainerDetailsViewModel : FrameContent, IDropHandler, IDropTarget, IDragHandler, IDragSource, IFeedbackProvider, IContextualHelpItem, IContextualHelpProvider, INotifiable
    {
        #region fields

        /// <summary>
        /// Supplies the DomainObjectService that ExecuteMoveFacetCommand uses to run the move
        /// command.
        /// </summary>
        private readonly IViewFrame frame;

        /// <summary>
        /// Written only through the SelectedContainer setter and ChangeSelectedContainer, so the
        /// facet unset and descriptor carry-over steps always run on a change.
        /// </summary>
        private InteractiveViewModelBase selectedContainer;

        private string headerBrushKey;

        /// <summary>
        /// Holds the item the view is asked to scroll to; OnDrop and SelectContainerAndFacet set it
        /// right after changing the selection.
        /// </summary>
        private object bringToView;

        /// <summary>
        /// Created lazily by the ChangeView getter and then reused.
        /// </summary>
        private RelayCommand changeView;
        private bool isTreeViewAvailable;

        /// <summary>
        /// Holds the sort descriptors of the most recently selected container, so
        /// ChangeSelectedContainer can copy them onto the next selected container.
        /// </summary>
        private List<ISortDescriptor> sortDescriptorBackup = new List<ISortDescriptor>();
        /// <summary>
        /// Holds the filter descriptors of the most recently selected container, carried over in
        /// the same way as the sort backup.
        /// </summary>
        private List<IFilterDescriptor> filterDescriptorBackup = new List<IFilterDescriptor>();
        private bool isFacetFiltered;
        /// <summary>
        /// Starts true, so the first container ever selected is marked Sorted, while
        /// isFacetFiltered starts false and marks it unfiltered.
        /// </summary>
        private bool isFacetSorted = true;
        /// <summary>
        /// Starts as Tree (set in the constructor) and is switched only by ChangeDataView; CanDrag,
        /// CanDrop and the SelectedContainer setter all branch on it.
        /// </summary>
        private BrowserItemsControlMode browserItemsControlMode;
        private string loadingText;
        /// <summary>
        /// ChangeDataView reads this when entering Grid mode to decide whether to show a loading
        /// text.
        /// </summary>
        private bool isTreeDataLoaded;
        private string busyText;
        private bool isSelectedContainerBusy;

        #endregion fileds

        [RaisePropertyChanged]
        public bool IsTreeViewAvailable
        {
            // Plain field read; the setter raises a change only when the value actually differs.
            get { return isTreeViewAvailable; }

            set
            {
                if (isTreeViewAvailable != value)
                {
                    isTreeViewAvailable = value;
                    RaiseViewModelPropertyChanged("IsTreeViewAvailable");
                }
            }
        }

        public RelayCommand ChangeView
        {
            get
            {
                // Built on first access and bound to ChangeDataView, which toggles between Tree
                // and Grid.
                return changeView ?? (changeView = new RelayCommand(this.ChangeDataView));
            }
        }
        [RaisePropertyChanged]
        public BrowserItemsControlMode BrowserItemsControlMode
        {
            get { return browserItemsControlMode; }

            set 
            {
                if (browserItemsControlMode != value)
                {
                    browserItemsControlMode = value;
                    // Raised by name so the view can swap between its tree and grid presentation.
                    RaiseViewModelPropertyChanged("BrowserItemsControlMode");
                }
             }
        }
        [RaisePropertyChanged]
        public string LoadingText
        {
            get { return loadingText; }

            set
            {
                if (loadingText != value)
                {
                    loadingText = value;
                    // Set to a bracketed loading message or to an empty string by ChangeDataView.
                    RaiseViewModelPropertyChanged("LoadingText");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsTreeDataLoaded
        {
            get { return isTreeDataLoaded; }

            set
            {
                if (isTreeDataLoaded != value)
                {
                    isTreeDataLoaded = value;
                    // Compared against in ChangeDataView; setting it true before switching to Grid
                    // suppresses the loading text.
                    RaiseViewModelPropertyChanged("IsTreeDataLoaded");
                }
            }
        }

        [RaisePropertyChanged]
        public string BusyText
        {
            get { return busyText; }

            set
            {
                if (busyText != value)
                {
                    busyText = value;
                    // Raised only on an actual change, like the other flag properties here.
                    RaiseViewModelPropertyChanged("BusyText");
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public SuspendableObservableCollection<InteractiveViewModelBase> TreeItems { get; protected set; }

        public ContainerDetailsViewModel(IViewFrame frame)
        {
            this.frame = frame;
            // GetDragOverInformation splits each row at ItemHeight / 2, so with 20 a pointer at Y
            // 10 or less means Before and anything lower means After.
            ItemHeight = 20;
            // The view starts in Tree mode. ChangeDataView toggles between Tree and Grid.
            BrowserItemsControlMode = BrowserItemsControlMode.Tree;
        }

        /// <summary>
        /// Does nothing here; derived explorers override it to fill TreeItems for the given
        /// container type.
        /// </summary>
        public virtual void LoadTreeItems(string containerType)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This collection is binded with xaml.")]
        public IObservableCollection<ExplorerContainerViewModelBase> Containers { get; set; }

        /// <summary>
        /// CanDrop compares this against "Tags" and "Pages" and, through SectionMovement, between
        /// the drag and drop handlers.
        /// </summary>
        public string ContainerType { get; set; }

        #region IInteractiveViewModel

        public double ItemHeight { get; private set; }

        public string IconResourceKey { get; protected set; }

        /// <summary>
        /// CleanUpmanagedResources resets this to false when it disposes Containers.
        /// </summary>
        public bool AllowContainerReorder { get; set; }

        public string HeaderBrushKey
        {
            get
            {
                return headerBrushKey;
            }

            set
            {
                if (value != headerBrushKey)
                {
                    headerBrushKey = value;
                    // Uses the expression form of the change notification, unlike the string form
                    // used by the other properties.
                    RaiseViewModelPropertyChanged(() => HeaderBrushKey);
                }
            }
        }

        /// <summary>
        /// Accepts two kinds of value: an ExplorerContainerViewModelBase goes through the full
        /// selection change, while anything else, null included, is stored only in Grid mode and is
        /// silently ignored in Tree mode.
        /// </summary>
        public InteractiveViewModelBase SelectedContainer
        {
            get { return selectedContainer; }
            set
            {
                // Reassigning the current value does nothing, so no facets are unset or reloaded.
                if (selectedContainer == value) return;

                var newContainer = value as ExplorerContainerViewModelBase;
                if (newContainer != null)
                {
                    ChangeSelectedContainer(newContainer);
                }
                else
                {
                    // In Tree mode a non-container value, including null, leaves the current
                    // selection untouched and raises nothing.
                    if (BrowserItemsControlMode == BrowserItemsControlMode.Grid)
                    {
                        var oldContainer = selectedContainer as ExplorerContainerViewModelBase;
                        if (oldContainer != null && oldContainer.ProjectFacets != null)
                        {
                            // The old container's facets are unset before the selection moves
                            // away, mirroring what ChangeSelectedContainer does on a
                            // container-to-container change.
                            oldContainer.ProjectFacets.UnsetInstance();
                        }

                        selectedContainer = value;
                        RaiseViewModelPropertyChanged(() => SelectedContainer);
                    }
                }
            }
        }

        public object BringToView
        {
            get { return bringToView; }

            set
            {
                // Raises even when the value is unchanged, so asking to bring the same item into
                // view again still notifies the view.
                bringToView = value;
                RaiseViewModelPropertyChanged("BringToView");
            }
        }

        [RaisePropertyChanged]
        public bool IsSelectedContainerBusy
        {
            get { return isSelectedContainerBusy; }

            set
            {
                if (isSelectedContainerBusy != value)
                {
                    isSelectedContainerBusy = value;
                    RaiseViewModelPropertyChanged("IsSelectedContainerBusy");
                }
            }
        }
        #endregion

        /// <summary>
        /// Swaps the selected container and carries view state across. The old container's
        /// descriptors and Sorted and Filtered flags are saved, its facets unset, and the new
        /// container's grid selection cleared and facets loaded. Then the saved descriptors replace
        /// the new container's own, and the backups are refreshed from the result. If the old
        /// container had sort X and the new one had Y, the new ends with X; if the old had none,
        /// the new keeps Y and the backup becomes Y.
        /// </summary>
        private void ChangeSelectedContainer(ExplorerContainerViewModelBase value)
        {
            if (selectedContainer != null)
            {
                var oldContainer = selectedContainer as ExplorerContainerViewModelBase;
                if (oldContainer != null)
                {
                    // ToList takes copies, so the backups survive when the new container's
                    // collections are cleared below.
                    sortDescriptorBackup = oldContainer.ProjectFacets.SortDescriptors.ToList();
                    filterDescriptorBackup = oldContainer.ProjectFacets.FilterDescriptors.ToList();
                    isFacetSorted = oldContainer.Sorted;
                    isFacetFiltered = oldContainer.Filtered;
                }
            }

            // SelectedContainer still returns the old value here, because selectedContainer is
            // only replaced after this block.
            if (SelectedContainer != null)
            {
                var exlporerVM = SelectedContainer as ExplorerContainerViewModelBase;
                if (exlporerVM != null && exlporerVM.ProjectFacets != null)
                {
                    exlporerVM.ProjectFacets.UnsetInstance();
                }
            }

            selectedContainer = value;
            if (selectedContainer != null)
            {
                var exlporerVM = SelectedContainer as ExplorerContainerViewModelBase;
                if (exlporerVM != null)
                {
                    // Clears any grid selection left on the newly chosen container, so GetData
                    // does not drag stale facets.
                    exlporerVM.GridDataViewModel.SelectedInstances.Clear();
                }

                ((ExplorerContainerViewModelBase)selectedContainer).LoadFacets();
            }

            // Raised before the descriptors are copied, so the view sees the new container first
            // and then its updated sort and filter.
            RaiseViewModelPropertyChanged(() => SelectedContainer);
            if (SelectedContainer != null)
            {
                // Clears only when there is something to carry over; with an empty backup the new
                // container keeps its own descriptors.
                if (sortDescriptorBackup.Any())
                {
                    ((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.SortDescriptors.Clear();
                }

                if (filterDescriptorBackup.Any())
                {
                    ((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.FilterDescriptors.Clear();
                }

                ((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.SortDescriptors.AddRange(
                    sortDescriptorBackup);
                ((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.FilterDescriptors.AddRange(
                    filterDescriptorBackup);

                // Refreshing the backup from the new container keeps it in step with what is
                // actually applied, including descriptors the new container kept.
                sortDescriptorBackup.Clear();
                sortDescriptorBackup.AddRange(((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.SortDescriptors);

                filterDescriptorBackup.Clear();
                filterDescriptorBackup.AddRange(((ExplorerContainerViewModelBase)SelectedContainer).ProjectFacets.FilterDescriptors);

                ((ExplorerContainerViewModelBase)selectedContainer).Sorted = isFacetSorted;
                ((ExplorerContainerViewModelBase)selectedContainer).Filtered = isFacetFiltered;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the facets are filtered.
        /// </summary>
        public bool Filtered { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the facets are sorted.
        /// </summary>
        public bool Sorted { get; set; }

        /// <summary>
        /// Empty here; derived classes may override it.
        /// </summary>
        public override void LoadDataContext()
        {
        }

        #region DragDropHandlers

        /// <summary>
        /// Empty here; OnDrop calls it when a container is dropped on another container, passing
        /// whether the drop was in the lower half of the target.
        /// </summary>
        public virtual void ExecuteReorderCommand(Container source, Container target, bool dropAfter)
        {
        }

        /// <summary>
        /// Empty here; OnDrop calls it when facets are dropped back onto their own container, with
        /// the last facet of that container as the target.
        /// </summary>
        public virtual void ExecuteReorderCommand(List<ProjectFacet> sourceFacets, ProjectFacet target, bool dropAfter)
        {
        }

        /// <summary>
        /// Packs the facets, target container and position into MoveFacetArgs and asks the frame's
        /// domain object service to run the command tied to the ContainerDataChanged trigger on the
        /// target, on the client.
        /// </summary>
        public void ExecuteMoveFacetCommand(List<ProjectFacet> sourceFacets, Container target, bool dropAfter)
        {
            var parameter = new MoveFacetArgs { SourceFacets = sourceFacets, TargetContainer = target, IsDropAfter = dropAfter };
            frame.DomainObjectService.TryExecuteCommandUsingTrigger(target, CommandTriggers.ContainerDataChanged, parameter, CommandInvokingEnvironments.Client);
        }

        /// <summary>
        /// Acts only when the drop target is a container. A dragged container is reordered; facets
        /// from another container, or facets that allow reorder, are moved into it and it becomes
        /// selected and scrolled into view; other facets from the same container are reordered
        /// after its last facet.
        /// </summary>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // handle empty space drag and drop
            var container = dragDropInformation.DropTarget as ExplorerContainerViewModelBase;

            // check null
            if (container != null)
            {
                // The source must be a container for a section reorder; facet drags fall through
                // to the checks below.
                var sourceContainer = dragDropInformation.DragSource as ExplorerContainerViewModelBase;

                // check null
                if (sourceContainer != null)
                {
                    // reorder source container
                    ExecuteReorderCommand(sourceContainer.Model as Container, container.Model as Container, dragDropInformation.CurrentDropPosition == DragDropPosition.After);
                    // Returning here keeps a container drag from also being treated as a facet
                    // drop.
                    return;
                }
                // handle add facet here
                if (dragDropInformation.DragSource is ProjectFacetViewModel)
                {
                    // A facet from another container, or one whose AllowFacetReorder is set, takes
                    // the move path even when it comes from the target container itself.
                    if (((ProjectFacetViewModel)dragDropInformation.DragSource).ContainerName != container.Identifier || ((ProjectFacetViewModel)dragDropInformation.DragSource).AllowFacetReorder)
                    {
                        // Reads the context GetData stored under the FacetsMoveDragDropContext
                        // type key, which carries every dragged facet and not just the grabbed
                        // one.
                        var sourceFacets = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));
                        // Always passes true for the drop position, so moved facets go after,
                        // whatever half of the row the pointer was in.
                        ExecuteMoveFacetCommand(sourceFacets.ProjectFacets, (Container)container.Model, true);

                        // Selecting the target runs the full selection change, so its facets load
                        // and the descriptor carry-over applies.
                        SelectedContainer = container;
                        BringToView = container;
                        return;
                    }
                }

                // Reached only for a facet from the drop container whose AllowFacetReorder is
                // false, because the branch above returns in every other facet case.
                if (dragDropInformation.DragSource is ProjectFacetViewModel && ((ProjectFacetViewModel)dragDropInformation.DragSource).ContainerName == container.Identifier)
                {
                    var sourceFacets = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));
                    // Uses the container's last facet as the reorder anchor, so a drop on the
                    // container body places the facets relative to the end of its list.
                    var target = container.ProjectFacets[container.ProjectFacets.Count - 1] as ProjectFacetViewModel;
                    if (target != null)
                    {
                        ExecuteReorderCommand(sourceFacets.ProjectFacets, target.Model as ProjectFacet, dragDropInformation.CurrentDropPosition == DragDropPosition.After);
                    }
                }
            }
        }

        // drag& drop  methods
        /// <summary>
        /// Determines the results of a drag-and-drop operation.
        /// </summary>
        /// <param name="dragDropInformation">Information about the drag and drop operation.</param>
        /// <returns>
        /// Return results of a drag-and-drop operation.
        /// </returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // In Grid mode every drop directly onto a container is refused with the invalid action
            // text, before any other rule is checked.
            if (BrowserItemsControlMode == BrowserItemsControlMode.Grid && dragDropInformation.DropTarget is ExplorerContainerViewModelBase)
            {
                return new DragStatus
                {
                    DragDropValid = false,
                    DropPosition = DragDropPosition.DropOnto,
                    Effects = DragDropEffects.None,
                    Information = ProjectTextResources.InvalidAction,
                    ShowInformation = true
                };
            }

            var result = new DragStatus();

            var dragSource = dragDropInformation.DragSource as ProjectFacetViewModel;
            var targetFacetViewModel = dragDropInformation.DropTarget as ProjectFacetViewModel;
            // Direct cast: the drop handler is expected to be a ContainerDetailsViewModel, and its
            // ContainerType chooses the rule set below.
            var dropSource = (ContainerDetailsViewModel)dragDropInformation.DropHandler;

            var type = dropSource.ContainerType;

            var dragHandler = dragDropInformation.DragHandler as ContainerDetailsViewModel;

            // Despite the names, dragSourceContainer holds the drop target's container and
            // dropTarget holds the drag source's container; later calls pass them in that order.
            var dragSourceContainer = dragDropInformation.DropTarget as ExplorerContainerViewModelBase;
            var dropTarget = dragDropInformation.DragSource as ExplorerContainerViewModelBase;

            // A non-container item, such as a facet, dropped onto a container whose
            // EnableFacetGrid is false is refused outright.
            if (dragSourceContainer != null && dropTarget == null)
            {
                if (dragSourceContainer.EnableFacetGrid == false)
                {
                    return new DragStatus
                    {
                        DragDropValid = false,
                        DropPosition = DragDropPosition.DropOnto,
                        Effects = DragDropEffects.None,
                        Information =
                            JaldeMex.ProcessExpert.ProjectWorkArea.Resources.ProjectTextResources.
                                InvalidDropAction,
                        ShowInformation = true
                    };
                }
            }

            // Tags and Pages containers use their own rule in ParticipantDragDrop instead of the
            // facet and section rules.
            if (type == "Tags" || type == "Pages")
            {
                ParticipantDragDrop(dragDropInformation, dragSourceContainer, dragSource, result);
            }
            else if (FacetMovement(targetFacetViewModel, dragSource, dragSourceContainer) && dragSource != null && dragSource.AllowFacetMovement)
            {
                DragDropHelper.AllowToMove(result);
            }
            else if (SectionMovement(dragSourceContainer, dropTarget, dragHandler, dropSource))
            {
                DragDropHelper.AllowToMove(result);
            }
            else
            {
                // Anything that matches none of the rules is refused through the helper, which
                // also receives the drag information.
                DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
            }

            return result;
        }

        /// <summary>
        /// True only when a target container, a source container and a drag handler exist, both
        /// containers belong to the same project, both handlers share a ContainerType, and the
        /// containers differ, so a container dropped on itself is refused.
        /// </summary>
        private static bool SectionMovement(ExplorerContainerViewModelBase dragSourceContainer, ExplorerContainerViewModelBase dropTarget, ContainerDetailsViewModel dragSource, ContainerDetailsViewModel dropSource)
        {
            return (dragSourceContainer != null && dropTarget != null && dragSource != null &&
                    ((Container)dragSourceContainer.Model).ParentProject.Identifier ==
                    ((Container)dropTarget.Model).ParentProject.Identifier && (dragSource.ContainerType == dropSource.ContainerType && (dropTarget.Identifier != dragSourceContainer.Identifier))
                    );
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true in two cases: a facet dropped on
        /// another facet of the same project, or a facet dropped on a container of its own project
        /// that is not the container it came from.
        /// </summary>
        private static bool FacetMovement(ProjectFacetViewModel targetFacetViewModel, ProjectFacetViewModel sourceFacetViewModel, ExplorerContainerViewModelBase dropTarget)
        {

            return targetFacetViewModel != null && sourceFacetViewModel != null && (sourceFacetViewModel.ProjectFacet.Parent.ParentProject.Identifier == targetFacetViewModel.ProjectFacet.Parent.ParentProject.Identifier) || (dropTarget != null && (sourceFacetViewModel != null && (((Container)dropTarget.Model).ParentProject.Identifier == sourceFacetViewModel.ProjectFacet.Parent.ParentProject.Identifier) && sourceFacetViewModel.ContainerName != dropTarget.Identifier));
        }

        /// <summary>
        /// Allows a move only when the drag and drop handlers share a runtime type, a facet is
        /// dropped on a container of its own project other than its origin, and the facet allows
        /// movement; otherwise the drop is refused.
        /// </summary>
        private static void ParticipantDragDrop(DragDropInformation dragDropInformation, ExplorerContainerViewModelBase dropTarget, ProjectFacetViewModel sourceFacetViewModel, DragStatus result)
        {
            if (dragDropInformation.DragHandler.GetType() == dragDropInformation.DropHandler.GetType() && (dropTarget != null && ((sourceFacetViewModel != null && ((sourceFacetViewModel.ProjectFacet.Parent.ParentProject.Identifier == ((Container)dropTarget.Model).ParentProject.Identifier && sourceFacetViewModel.ContainerName != dropTarget.Identifier)) && (sourceFacetViewModel.AllowFacetMovement)))))
            {
                DragDropHelper.AllowToMove(result);
            }
            else
            {
                DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
            }
        }

        /// <summary>
        /// Returns null unless a facet is being dragged; otherwise wraps a
        /// FacetsMoveDragDropContext in a DataObject keyed by its type, which CanDrag and OnDrop
        /// later read back.
        /// </summary>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            IDataObject data = null;
            var viewModel = dragDropInformation.DragSource as ProjectFacetViewModel;

            if (viewModel != null)
            {
                var exchangeData = new FacetsMoveDragDropContext();
                data = new DataObject();
                // A facet dragged from outside the selected container travels alone. A facet
                // dragged from inside the selected container carries the whole grid selection,
                // which may leave out the grabbed facet itself if it is not selected.
                // With no container selected, the grabbed facet travels alone.
                if (!(SelectedContainer is ExplorerContainerViewModelBase) || viewModel.ContainerName != ((ExplorerContainerViewModelBase)SelectedContainer).Identifier)
                {
                    exchangeData.ProjectFacets.Add((ProjectFacet)viewModel.Model);
                }
                else
                {
                    // Each selected grid instance is cast to ProjectFacetViewModel, so the
                    // selection is expected to hold only facet view models.
                    foreach (ProjectFacetViewModel item in ((ExplorerContainerViewModelBase)SelectedContainer).GridDataViewModel.SelectedInstances)
                    {
                        exchangeData.ProjectFacets.Add(item.Model as ProjectFacet);
                    }
                }
                data.SetData(typeof(FacetsMoveDragDropContext), exchangeData);
            }

            return data;
        }

        /// <summary>
        /// When the drag and drop service is informed to start a drag, we start by asking the drag source to give us some info.
        /// </summary>
        /// <param name="dragDropInformation">The Drag Drop Information.</param>
        /// <returns>Provide the drag source with the information to determine if a drag and drop operation can take place.</returns>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Mirrors the rule in CanDrop: in Grid mode containers cannot be dragged at all.
            if (BrowserItemsControlMode == BrowserItemsControlMode.Grid && dragDropInformation.DragSource is ExplorerContainerViewModelBase)
            {
                return new DragStatus
                {
                    DragDropValid = false,
                    DropPosition = DragDropPosition.DropOnto,
                    Effects = DragDropEffects.None,
                    Information = ProjectTextResources.InvalidAction,
                    ShowInformation = true
                };
            }

            var result = new DragStatus();

            //ensuring the drag source is valid:
            var info = new StringBuilder();
            // Only facet drags build the information text; container drags are allowed with empty
            // text.
            if (dragDropInformation.DragSource is ProjectFacetViewModel)
            {
                // Expects Data to already hold the context stored by GetData under the same type
                // key.
                var data = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));
                foreach (var item in data.ProjectFacets)
                {
                    // Lists each dragged facet's identifier on its own line, so facets A and B
                    // give A, a newline, then B.
                    info.AppendLine(item.Identifier);
                }
            }

            // Every drag that passes the Grid mode check is reported valid as a move.
            result.DragDropValid = true;
            result.Effects = DragDropEffects.Move;

            result.ShowInformation = true;
            result.Information = info.ToString();
            // Trims the newline that AppendLine leaves after the last identifier.
            result.Information = result.Information.TrimEnd();
            return result;
        }

        /// <summary>
        /// Specifies that this ContainerDetailsViewModel can be used as a drag source
        /// when determining whether to drag the selected facets
        /// </summary>
        /// <param name="dragSource">The drag source.</param>
        /// <returns>
        /// Informs the service whether thisContainerDetailsViewModel can be used as
        ///   drag source.
        /// </returns>
        public bool CanHandle(IDragSource dragSource)
        {
            // Accepts every drag source without inspecting it.
            return true;
        }

        /// <summary>
        /// Gets the drag and drop position and effects in 
        /// deciding the visual feedback when an item it dragged over another item.
        /// </summary>
        /// <param name="feedback">Feedback information including point of mouse over target.</param>
        /// <param name="dragDropInformation">Drag and Drop information.</param>
        /// <returns>
        /// Feedback information about whether the drag and drop operation is valid.
        /// </returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Reuses CanDrop, so every drop rule applies to hover feedback too, and only the
            // position and message are added here.
            DragStatus result = CanDrop(dragDropInformation);

            if (result.DragDropValid)
            {
                // feedback, relative to the grid, 
                // for before (mouse over top half of the item) or after (mouse pointer over lower half of item)
                DragDropPosition dragDropPosition = feedback.RelativePointToOriginalSource.Y <= ItemHeight / 2d ? DragDropPosition.Before : DragDropPosition.After;

                // The drop-text message is built only for a container dragged over a container;
                // facet drags keep the text CanDrop produced.
                var sourceContainer = dragDropInformation.DragSource as ExplorerContainerViewModelBase;
                var targetContainer = dragDropInformation.DropTarget as ExplorerContainerViewModelBase;

                result.DropPosition = dragDropPosition;

                if (sourceContainer != null && targetContainer != null)
                {
                    var msgText = new StringBuilder();
                    msgText.Append(ProjectTextResources.DropText);
                    msgText.Append(' ');
                    msgText.Append(sourceContainer.Identifier);
                    msgText.AppendLine();
                    // The position enum is appended by its name, for example Before, between the
                    // two identifiers.
                    msgText.Append(dragDropPosition);
                    msgText.Append(' ');
                    msgText.Append(targetContainer.Identifier);

                    result.Information = msgText.ToString();
                    result.ShowInformation = true;
                    result.DragDropValid = true;
                    result.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                // Kept invalid explicitly, so the result never reports a valid drop when CanDrop
                // refused it.
                result.DragDropValid = false;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Disposes the container collection and turns off container reorder before letting the
        /// base class release its own resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (Containers != null)
            {
                CollectionExtensions.Dispose(Containers);
                AllowContainerReorder = false;
            }
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Selects the first container whose identifier matches, scrolls it into view and asks it
        /// to select the facet; if none matches, nothing changes.
        /// </summary>
        public virtual void SelectContainerAndFacet(string container, ProjectFacet projectFacet)
        {
            foreach (var containerVM in Containers)
            {
                if (containerVM.Identifier == container)
                {
                    // Goes through the SelectedContainer setter, so facets load and descriptors
                    // carry over before SelectItem runs.
                    SelectedContainer = containerVM;
                    BringToView = containerVM;
                    ((ExplorerContainerViewModelBase)SelectedContainer).SelectItem(projectFacet);
                    return;
                }
            }
        }
        /// <summary>
        /// Toggles the view: entering Grid shows a bracketed loading message until tree data is
        /// loaded, and returning to Tree always clears the message.
        /// </summary>
        private void ChangeDataView()
        {
            if (BrowserItemsControlMode == BrowserItemsControlMode.Tree)
            {
                BrowserItemsControlMode = BrowserItemsControlMode.Grid;
                if (!IsTreeDataLoaded)
                {
                    // Formats with the invariant culture, wrapping the localized loading text in
                    // brackets.
                    LoadingText = string.Format(CultureInfo.InvariantCulture, "({0})", TextResources.ActionLoadingWithEllipsis);
                }
            }
            else
            {
                BrowserItemsControlMode = BrowserItemsControlMode.Tree;
                LoadingText = string.Empty;
            }
        }
        public object GetTarget()
        {
            // Returns this instance itself as the target.
            return this;
        }

        ///<summary>
        ///Gets the help context for the given item.
        ///</summary>
        ///<param name="invokeContext">Provides information about where the current help invocation request is coming from.</param>
        ///<param name="item">The item for which help context has to be computed.</param>
        ///<returns>Returns the help context supplied by the help item. If the contextual help item  returns null, the next contextual help in the propagation path sequence is queried for help context. </returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returning null lets the next contextual help item in the propagation path supply the
            // help context.
            return null;
        }

        /// <summary>
        /// Informs the system whether the given item can handle the given event. This determines the propagation path
        /// during help context detection.
        /// </summary>
        /// <param name="invokeContext">Provides information about where the current help invocation request is coming from.</param>
        /// <param name="item">The item for which help context has to be computed.</param>
        /// <returns>Returns true if the current ContextualHelpItem can handle the ContextualHelpData information and can return help based on that</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims the help request only when the item's HelpItem is a
            // ContainerDetailsViewModel.
            return item.HelpItem is ContainerDetailsViewModel;
        }

        /// <summary>
        /// Notifications are received but ignored here.
        /// </summary>
        protected override void OnNotification(NotificationItemBase message)
        {
        }
    }
}
