/*
 * Wraps one project facet as a row in the explorer's container views and exposes its identifiers,
 * template descriptions, assignment and generation state, and a localized validity text. The
 * constructor derives that validity text and then listens to the facet's instance, so the text
 * follows the instance's validity until the facet is pending removal; CleanUpmanagedResources
 * detaches that listener. Relink, Unlink, Reassign and Unassign record an action name and send the
 * command through ExecuteCommand, and the name later labels fault captions. For drag and drop,
 * CanDrop and GetDragOverInformation decide whether a drop is allowed and what text to show.
 * OnDrop then either reorders facets within one container or moves them to another container.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using System.Windows;
    using Application;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using Globalization;
    using Instantiation;
    using Interfaces;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ProjectWorkArea.Resources;
    using Project;
    using Container = Project.Container;
    using Project.Commands;
    using ContainerFacet = Instantiation.ContainerFacet;
    using Telerik.Windows.Controls.Docking;
    using AssignmentEditor;
    using Resources;
    using Data;
    using Utilities;
    using CommonDragDropServices;
    using DragEventArgs = System.Windows.DragEventArgs;

    [SuppressMessage("PESRules.PESStyleRules", "SE2002:MaxEffectiveLines", Justification = "Suppression is OK here.")]
    public abstract partial class ProjectFacetViewModel : InteractiveViewModelBase, IFacetState, ICommandExecution, IDragSource, IDropHandler,
        IDropTarget, IFeedbackProvider, IProjectSelectableItem, ISelectableItem, IContextualHelpItem, IContextualHelpProvider
    {
        /// <summary>
        /// The wrapped model; every pass-through property reads it on each call rather than caching
        /// values.
        /// </summary>
        public readonly ProjectFacet ProjectFacet;
        /// <summary>
        /// The container view model that owns this row; the constructor, CanDrop and GetHelpContext
        /// cast it to BaseContainerViewModel.
        /// </summary>
        private readonly IViewModel parentViewModel;
        private bool selected;
        private readonly string templateType;
        private string instanceState;
        /// <summary>
        /// Row height in pixels, set to 20 in the constructor; GetDragOverInformation splits it at
        /// 10 to tell an Above drop from a Below drop.
        /// </summary>
        private readonly double itemHeight;

        public IViewModel NodeViewModel { get; set; }

        public bool AllowFacetReorder { get; set; }

        public bool AllowFacetMovementAcrossDiffContainer { get; set; }

        /// <summary>
        /// Blocks dragging and dropping for facets that are removed, awaiting removal, or currently
        /// being generated; every other combination of states allows it.
        /// </summary>
        public bool AllowFacetMovement
        {
            get
            {
                if (AssignmentState == AssignmentState.Removed ||
                    AssignmentState == AssignmentState.PendingRemoval ||
                    GenerationState == GenerationState.InGeneration)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The cast of parentViewModel to BaseContainerViewModel throws if another view model type
        /// is passed. The validity text is computed before the listener is attached, so the first
        /// value reflects the instance's validity at construction time. templateType stays null
        /// when the facet has no instance facet or no instance.
        /// </summary>
        protected ProjectFacetViewModel(ProjectFacet projectFacet, IViewFrame frame, IViewModel parentViewModel)
            : base(projectFacet, frame)
        {
            ProjectFacet = projectFacet;
            this.parentViewModel = parentViewModel;
            NodeViewModel = ((BaseContainerViewModel)parentViewModel).ParentViewModel;
            itemHeight = 20;
            // SetInstanceState assigns InstanceState itself and also returns the value; the
            // setter's equality check stops the second assignment here from raising another change
            // event.
            instanceState = SetInstanceState();

            if (ProjectFacet.InstanceFacet != null && ProjectFacet.InstanceFacet.Instance != null)
            {
                templateType = projectFacet.InstanceFacet.Template.GetType().FullName;
                // This handler must be detached again in CleanUpmanagedResources; otherwise the
                // instance keeps a reference to this view model.
                ProjectFacet.InstanceFacet.Instance.PropertyChanged += OnInstancePropertyChanged;                 
                InstanceDesign = new DesignObject(Frame, frame.Content.Graphics.GetGraphicDesign(projectFacet.InstanceFacet.Instance.Template));
                InstanceFacetDesign = new DesignObject(Frame, frame.Content.Graphics.GetGraphicDesign(projectFacet.InstanceFacet.Template));
            }
        }

        public bool IsSelected
        {
            get { return selected; }
            set
            {
                if (value != selected)
                {
                    selected = value;
                    RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        public ISelectableItemContainer Container
        {
            get { return parentViewModel as ISelectableItemContainer; }
        }

        public string FacetTemplateDescription
        {
            get { return ProjectFacet.InstanceFacet.Template.Description; }
        }

        public string InstanceTemplateDescription
        {
            get { return ProjectFacet.InstanceFacet.Instance.Template.Description; }
        }

        public string ContainerName
        {
            get { return ProjectFacet.Parent.Identifier; }
        }

        public string InstanceIdentifier
        {
            get { return ProjectFacet.InstanceIdentifier; }
        }

        public string InstanceTemplateIdentifier
        {
            get { return ProjectFacet.InstanceTemplateIdentifier; }
        }

        /// <summary>
        /// Holds one of the Deleted, Valid or InValid resource strings. Change notification goes
        /// through the expression overload, so renaming the property keeps the notified name
        /// correct.
        /// </summary>
        public string InstanceState
        {
            get { return instanceState; }
            set
            {
                if (instanceState != value)
                {
                    instanceState = value;
                    RaiseViewModelPropertyChanged<string>(() => InstanceState);
                }
            }
        }

        public string Identifier
        {
            get { return ProjectFacet.Identifier; }
        }

        public string TemplateIdentifier
        {
            get { return ProjectFacet.TemplateIdentifier; }
        }

        public AssignmentState AssignmentState
        {
            get { return ProjectFacet.AssignmentState; }
        }

        public GenerationState GenerationState
        {
            get { return ProjectFacet.GenerationState; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods",
            Justification = "Here the property Type refers to templateType of project facet")]
        public string Type
        {
            get { return templateType; }
        }

        public string InternalOrder
        {
            get { return ProjectFacet.InternalOrder.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Shows the model path with backslashes instead of pipes, so "A|B|C" appears as "A\B\C".
        /// </summary>
        public string Path
        {
            get { return ProjectFacet.Path.Replace('|', '\\'); }
        }

        public DesignObject InstanceFacetDesign { get; set; }

        public DesignObject InstanceDesign { get; set; }

        public virtual bool AllowReorder { get; set; }

        /// <summary>
        /// Marks the owning tree item as busy; it does nothing when NodeViewModel is null or is not
        /// an ExplorerTreeItemViewModel.
        /// </summary>
        private void SetBusy(bool value)
        {
            if (NodeViewModel != null)
            {
                var viewModel = NodeViewModel as ExplorerTreeItemViewModel;
                if (viewModel != null)
                {
                    viewModel.IsBusy = value;
                }
            }
        }

        /// <summary>
        /// When the model's AssignmentState changes to PendingRemoval, the text switches to
        /// Deleted. Changes to any other state leave the text alone until the instance reports its
        /// validity again.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            if (e.PropertyName ==
                ViewModelHelpers.GetPropertyName<AssignmentState>(() => ProjectFacet.AssignmentState) &&
                ProjectFacet.AssignmentState == AssignmentState.PendingRemoval)
            {
                InstanceState = ProjectTextResources.Deleted;                
            }
        }

        /// <summary>
        /// Reacts only to IsValid changes. It skips facets that are pending removal, so the Deleted
        /// text set by OnModelPropertyChanged is not overwritten by a later validity change.
        /// </summary>
        private void OnInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsValid")
            {
                if (ProjectFacet.AssignmentState != AssignmentState.PendingRemoval)
                {
                    var instance = (Instance)sender;
                    InstanceState = instance.IsValid ? ProjectTextResources.Valid : ProjectTextResources.InValid;
                }
            }
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            if (ProjectFacet.InstanceFacet != null && ProjectFacet.InstanceFacet.Instance != null)
            {
                ProjectFacet.InstanceFacet.Instance.PropertyChanged -= OnInstancePropertyChanged;              
            }
        }

        /// <summary>
        /// A facet pending removal gets Deleted; otherwise it reads the instance's IsValid flag,
        /// which requires InstanceFacet and Instance to be set at that point.
        /// </summary>
        private string SetInstanceState()
        {
            return ProjectFacet.AssignmentState == AssignmentState.PendingRemoval
                       ? InstanceState = ProjectTextResources.Deleted
                       : InstanceState = ProjectFacet.InstanceFacet.Instance.IsValid ? ProjectTextResources.Valid : ProjectTextResources.InValid;
        }

        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            base.OnInnerCommandCompleted(commandResult);            
        }

        /// <summary>
        /// The caption comes from ErrorMessageCaption, so it names this facet and the action most
        /// recently started on it.
        /// </summary>
        protected override void HandleFault(Result commandResult)
        {
            base.HandleFault(commandResult, ErrorMessageCaption(), "Project");
        }

        /// <summary>
        /// Relink, Unlink and Reassign differ only in the action name they record before running
        /// the command with no result callback.
        /// </summary>
        public virtual Result Relink(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Relink;
            return Execute(innerCommand);
        }

        public virtual Result Unlink(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Unlink;
            return Execute(innerCommand);
        }

        public virtual Result Reassign(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Reassign;
            return Execute(innerCommand);
        }

        /// <summary>
        /// Unlike the other actions, it passes a callback that hands any containers in the result
        /// to the auto-generate handling.
        /// </summary>
        public virtual Result Unassign(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Unassign;
            return ExecuteCommand(innerCommand, AutoGenerateContainerCallback());
        }

        /// <summary>
        /// The callback acts only when the result is a ResultObjectList of containers with at least
        /// one entry. It passes the keys of those containers, so containers with keys 5 and 9
        /// become the list [5, 9]. Any other result type, or an empty list, does nothing.
        /// </summary>
        protected Action<Result> AutoGenerateContainerCallback()
        {
            return result =>
                {
                    var contain = result as ResultObjectList<Container>;
                    if (contain != null)
                    {
                        var containers = contain.Result;
                        if (containers.Any())
                        {
                            Helper.HandleContainersForAutoGenerate(
                                containers.Select(c => c.Key).ToList(), Frame, false);
                        }
                    }
                };              
        }


        public virtual Result Execute(UserCommand innerCommand)
        {
            return ExecuteCommand(innerCommand, null);
        }

        /// <summary>
        /// Runs the command on the server: its feedback goes to ProcessCommandFeedback, its faults to HandleFault, its
        /// result to the callback and to OnInnerCommandCompleted.
        /// </summary>
        protected Result ExecuteCommand(UserCommand innerCommand, Action<Result> proceedWithResultCallback)
        {
            CommandInvocation invocation = ExecuteServerCommand(innerCommand);
            invocation.Subscribe(ProcessCommandFeedback);
            invocation.HandleFaults(HandleFault);
            // The caller's callback runs before OnInnerCommandCompleted, so derived classes see
            // its effects when they handle completion.
            invocation.ProceedWith(result =>
                {
                    proceedWithResultCallback?.Invoke(result);
                    OnInnerCommandCompleted(result);
                });
            return invocation.Result;
        }

        /// <summary>
        /// Combines identifier and action, so a facet "F1" whose last action was Relink gets the
        /// caption "F1: Relink".
        /// </summary>
        protected override string ErrorMessageCaption()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture, "{0}: {1}", Identifier, ActionName);
        }

        /// <summary>
        /// Set by each action method just before its command starts, and read later when a fault
        /// caption is built.
        /// </summary>
        protected string ActionName { get; set; }

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "dragDropInformation",
            Justification =
                "dragDropInformation not required but added becaue of structure of event subscriber")]
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            var result = new DragStatus
            {
                DragDropValid = true,
                Effects = DragDropEffects.Move,
                ShowInformation = true
            };
            return result;
        }

        /// <summary>
        /// Acts only when both ends are facet rows and drag data is present. If both facets share a
        /// parent container identifier, the drop is a reorder, placed after the target when the
        /// drop position is Below. If the parents differ, the facets are moved into the target's
        /// container with dropAfter set to true.
        /// </summary>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            var sourceFacet = dragDropInformation.DragSource as ProjectFacetViewModel;
            var targetFacet = dragDropInformation.DropTarget as ProjectFacetViewModel;
            var data = dragDropInformation.Data;
            if ((sourceFacet != null) && (targetFacet != null))
            {
                if (data != null)
                {
                    var sourceFacetmodel = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));
                    if (sourceFacet.ProjectFacet.Parent.Identifier == targetFacet.ProjectFacet.Parent.Identifier)
                    {
                        ExecuteReorderCommand(sourceFacetmodel.ProjectFacets, targetFacet.Model as ProjectFacet,
                            dragDropInformation.CurrentDropPosition == DragDropPosition.Below);
                    }
                    else
                    {
                        ExecuteMoveFacetCommand(sourceFacetmodel.ProjectFacets, targetFacet.ProjectFacet.Parent, true);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing here; a derived view model overrides this to carry out reordering within a
        /// container.
        /// </summary>
        public virtual void ExecuteReorderCommand(List<ProjectFacet> sourceFacets, ProjectFacet target,
            bool dropAfter)
        {
        }

        /// <summary>
        /// Packs the facets and target container into MoveFacetArgs and dispatches them through the
        /// FacetsMove trigger on the target container, with the client-validation-only environment.
        /// </summary>
        public void ExecuteMoveFacetCommand(List<ProjectFacet> sourceFacets, Container target, bool dropAfter)
        {
            var moveFacetDragDataContext = new MoveFacetArgs
            {
                SourceFacets = sourceFacets,
                TargetContainer = target,
                IsDropAfter = dropAfter
            };

            Frame.DomainObjectService.TryExecuteCommandUsingTrigger(
                target,
                CommandTriggers.FacetsMove,
                moveFacetDragDataContext,
                CommandInvokingEnvironments.ClientValidationOnly);
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Starts from a default status; DoNotAllowToMove fills in the refusal for each
            // rejected branch.
            var result = new DragStatus();
            var data = dragDropInformation.DragSource as ProjectFacetViewModel;
            if (data != null)
            {
                var sourceProject = data.ProjectFacet.Parent.ParentProject.Identifier;
                // The drop target is cast directly, so a target that is not a facet row throws
                // here instead of being refused.
                var targetProject = ((ProjectFacetViewModel)dragDropInformation.DropTarget).ProjectFacet.Parent.ParentProject.Identifier;
                // The branch is taken when the target lies outside the dragged selection or
                // reordering is on, and this target facet can be moved. Only then is a
                // move allowed, and only if both facets belong to the same project and the dragged
                // facet itself can move. Every other combination is refused.
                if ((!IsDroppingOnSelectedItems(dragDropInformation) || AllowFacetReorder) && AllowFacetMovement)
                {
                    if ((sourceProject == targetProject) && data.AllowFacetMovement)
                    {
                        // The information text depends on whether the parent container view
                        // currently filters or sorts its rows.
                        result.Information =
                            DragDropHelper.DragDropMessageOnMoveFacet(((BaseContainerViewModel)parentViewModel).Filtered,
                                ((BaseContainerViewModel)parentViewModel).Sorted);
                        result.ShowInformation = true;
                        result.DragDropValid = true;
                        result.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
                    }
                }
                else
                {
                    DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
                }
            }
            else
            {
                DragDropHelper.DoNotAllowToMove(result, dragDropInformation);
            }
            return result;
        }

        /// <summary>
        /// Builds on CanDrop and refines a valid result by the pointer's vertical offset within the
        /// target row. With itemHeight 20, offsets from -1 to 1 are refused as a drop on the row
        /// edge. Offsets up to 10 mean Above, so 10 gives Above and 15 gives Below.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            var overInformation = CanDrop(dragDropInformation);
            if (overInformation.DragDropValid)
            {
                if (Math.Abs(feedback.RelativePointToOriginalSource.Y) <= 1)
                {
                    overInformation.DragDropValid = false;
                    overInformation.Information = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        "{0} cannot be dropped here.", ProjectTextResources.Facet);
                    overInformation.ShowInformation = true;
                    overInformation.Effects = DragDropEffects.None;
                    return overInformation;
                }

                var dropPosition = feedback.RelativePointToOriginalSource.Y <= (itemHeight / 2)
                    ? DragDropPosition.Above
                    : DragDropPosition.Below;

                var sourceFacet = dragDropInformation.DragSource as ProjectFacetViewModel;
                var targetFacet = dragDropInformation.DropTarget as ProjectFacetViewModel;

                overInformation.DropPosition = dropPosition;
                if ((sourceFacet != null) && (targetFacet != null))
                {
                    // The drag data is assumed to hold a FacetsMoveDragDropContext; its facet
                    // identifiers make up the first line of the hint.
                    var sourceFacetLabels = (FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext));
                    var movedfacet = sourceFacetLabels.ProjectFacets;
                    var sb = new StringBuilder();
                    foreach (var mv in movedfacet)
                    {
                        sb.Append(mv.Identifier);
                        sb.Append(",");
                    }
                    // Joins the identifiers with commas and drops the trailing comma, so facets A
                    // and B become "A,B". The hint then reads the drop text plus "A,B", a line
                    // break, and for example "Below T" for target T.
                    var mvfacet = sb.ToString().TrimEnd(',');
                    var information = new StringBuilder();
                    information.Append(ProjectTextResources.DropText);
                    information.Append(' ');
                    information.Append(mvfacet);
                    information.AppendLine();
                    information.Append(dropPosition);
                    information.Append(' ');
                    information.Append(((ProjectFacetViewModel)dragDropInformation.DropTarget).Identifier);
                    overInformation.Information = information.ToString();
                    overInformation.ShowInformation = true;
                    overInformation.DragDropValid = true;
                    overInformation.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                overInformation.DragDropValid = false;
            }
            return overInformation;
        }

        /// <summary>
        /// Returns true when any dragged facet has the same identifier as the target row, meaning
        /// the pointer is over one of the dragged facets.
        /// </summary>
        private static bool IsDroppingOnSelectedItems(DragDropInformation dragDropInformation)
        {
            return ((FacetsMoveDragDropContext)dragDropInformation.Data.GetData(typeof(FacetsMoveDragDropContext))).ProjectFacets.Any(
                movedFacet =>
                movedFacet.Identifier == ((ProjectFacetViewModel)dragDropInformation.DropTarget).Identifier);
        }

        /// <summary>
        /// Reading this property also sets IsContainer. When the parent view model's model is a
        /// Container, the key is the facet's parent container key; otherwise it is the key of that
        /// container's project.
        /// </summary>
        public long ProjectKey
        {
            get
            {
                if (parentViewModel.Model is Container)
                {
                    IsContainer = true;
                    return ProjectFacet.Parent.Key;
                }
                IsContainer = false;
                return ProjectFacet.Parent.ParentProject.Key;
            }
        }

        public bool IsContainer { get; set; }

        /// <summary>
        /// Sets the selected-container busy flag on whichever of the two container view model types
        /// NodeViewModel is, and does nothing for any other type.
        /// </summary>
        private void SetBusyForContainer(bool value)
        {
            var selectedContainerViewModel = NodeViewModel as ContainersPaneViewModel;
            if (selectedContainerViewModel != null)
            {
                selectedContainerViewModel.IsSelectedContainerBusy = value;
            }

            var containerExplorerViewModel = NodeViewModel as ContainerExplorerViewModel;
            if (containerExplorerViewModel != null)
            {
                containerExplorerViewModel.ContainerDetailViewModel.IsSelectedContainerBusy = value;
            }
        }

        public object GetTarget()
        {
            return this;
        }

        /// <summary>
        /// When help is requested by a key press, the grid selection decides the help context. One
        /// selected row gives that row's instance template and version, and several rows give a
        /// multi-selection info message. No selection, another invoke context, or a missing
        /// selection list falls back to this facet's own instance template and version.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.KeyEvent)
            {
                var containerViewModel = parentViewModel as BaseContainerViewModel;
                if (containerViewModel != null)
                {
                    var selectedInstances = 
                        containerViewModel.GridDataViewModel.SelectedInstances;
                    if (selectedInstances != null)
                    {
                        if (selectedInstances.Count == 1)
                        {
                            var selectedFacet = ((ProjectFacetViewModel)(selectedInstances[0]));
                            return
                                new HelpContext(
                                    selectedFacet.InstanceTemplateIdentifier,
                                    true,
                                    selectedFacet.ProjectFacet.InstanceFacet.Instance.Template.Version.ToString());
                        }

                        if (selectedInstances.Count > 1)
                        {
                            return
                                new HelpContext(
                                    CommonResources.Resources.TextResources.ContextualHelpMultiSelection,
                                    TrailSeverity.Info);
                        }
                    }
                }
            }
            return
                new HelpContext(
                    InstanceTemplateIdentifier, true,
                    ProjectFacet.InstanceFacet.Instance.Template.Version.ToString());            
        }

        /// <summary>
        /// Copy is turned off for this base class; derived view models can override it.
        /// </summary>
        public virtual bool CanCopy
        {
            get { return false; }
        }

        /// <summary>
        /// Accepts any help item that is a facet row, not only this one.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.HelpItem is ProjectFacetViewModel;
        }
    }
}
