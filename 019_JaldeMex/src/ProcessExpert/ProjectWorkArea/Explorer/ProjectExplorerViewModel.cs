/*
 * Shows a project explorer with two trees: one for control projects and one for supervision
 * projects, each backed by its own collection whose first item is a ProjectRootViewModel.
 * LoadDataContext runs an asynchronous GetProjectRoot query and builds both roots through
 * AddProject. It then subscribes ChildrenCollectionChanged to the domain root's Projects
 * collection, so later adds and removes update the matching tree. Focus commands from the control
 * tree set a flag that chooses which tree's selection feeds the context-menu Commands. Each tree
 * gets its own inner workspace, created on first read, and cleanup closes those workspaces and
 * unsubscribes the handler.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Globalization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.ViewModels;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    public class ProjectExplorerViewModel : SystemsDomainExplorerViewModel, IContextualHelpProvider, ISalvage
    {
        /// <summary>
        /// FocusOnSelectionChange starts as true, which is also the value the removal timer
        /// restores.
        /// </summary>
        public ProjectExplorerViewModel(PeSystem model): base(model)
        {
            ControlGotFocusEvent = new RelayCommand(OnGotFocus);
            ControlLostFocusEvent = new RelayCommand(OnLostFocus);
            FocusOnSelectionChange = true;
        }

        /// <summary>
        /// Run through ControlGotFocusEvent and ControlLostFocusEvent, these two handlers are the
        /// only writers of isFirstIndexSelected, which Commands reads.
        /// </summary>
        private void OnGotFocus()
        {
            isFirstIndexSelected = true;
        }

        private void OnLostFocus()
        {
            isFirstIndexSelected = false;
        }

        /// <summary>
        /// Assigned only in LoadDataContext, so it stays null until loading starts; ControlRoot and
        /// SupervisionRoot return null in that state.
        /// </summary>
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ITreeListViewItemViewModel> ProjectControlItems
        {
            get => _projectControlItems;
            private set
            {
                if (_projectControlItems != value)
                {
                    _projectControlItems = value;
                    RaiseViewModelPropertyChanged(nameof(ProjectControlItems));
                }
            }
        }

        [RaisePropertyChanged]
        public SuspendableObservableCollection<ITreeListViewItemViewModel> ProjectSupervisionItems
        {
            get => _projectSupervisionItems;
            private set
            {
                if (_projectSupervisionItems != value)
                {
                    _projectSupervisionItems = value;
                    RaiseViewModelPropertyChanged(nameof(ProjectSupervisionItems));
                }
            }
        }

        public RelayCommand ControlGotFocusEvent
        {
            get; private set;
        }

        public RelayCommand ControlLostFocusEvent { get; private set; }

        /// <summary>
        /// May hold either a FrameworkElement or a view model; Commands handles both by reading the
        /// element's DataContext when it gets an element.
        /// </summary>
        [RaisePropertyChanged]
        public object ControlSelectedItem
        {
            get
            {
                return _controlSelectedItem;
            }

            set
            {
                if (_controlSelectedItem != value)
                {
                    _controlSelectedItem = value;
                    RaiseViewModelPropertyChanged(nameof(ControlSelectedItem));
                }
            }
        }

        [RaisePropertyChanged]
        public object SupervisionSelectedItem
        {
            get
            {
                return _supervisionSelectedItem;
            }

            set
            {
                if (_supervisionSelectedItem != value)
                {
                    _supervisionSelectedItem = value;
                    RaiseViewModelPropertyChanged(nameof(SupervisionSelectedItem));
                }
            }
        }

        /// <summary>
        /// Cleared while a removed ISafeProject is being taken out of the control tree, and set
        /// back to true by the timer about one second later.
        /// </summary>
        [RaisePropertyChanged]
        public bool FocusOnSelectionChange
        {
            get
            {
                return _focusOnSelectionChange;
            }

            set
            {
                if (_focusOnSelectionChange != value)
                {
                    _focusOnSelectionChange = value;
                    RaiseViewModelPropertyChanged(nameof(FocusOnSelectionChange));
                }
            }
        }

        /// <summary>
        /// Creates the workspace on first read, and creates a new one whenever the frame no longer
        /// lists the cached one among its InnerWorkspaces. Drag-drop global listeners are switched
        /// on only when a cached workspace already exists at the time of the read, so a workspace
        /// created during this call is not switched on until the next read.
        /// </summary>
        public IWorkspace ControlInnerWorkspace
        {
            get
            {
                if (controlInnerWorkSpace != null)
                {
                    controlInnerWorkSpace.EnableDragDropGlobalListeners = true;
                }

                if (controlInnerWorkSpace == null || !Frame.InnerWorkspaces.Contains(controlInnerWorkSpace))
                {
                    controlInnerWorkSpace = Frame.CreateInnerWorkspace("ProjectControlWorkArea", true);
                    // Announces the change only when a new workspace has replaced the old one, so
                    // bindings pick up the new instance.
                    RaiseViewModelPropertyChanged(() => ControlInnerWorkspace);
                }

                return controlInnerWorkSpace;
            }
        }

        /// <summary>
        /// Frames are opened through this view model's Owner, under a name used by the workspace
        /// properties.
        /// </summary>
        public IViewFrame Frame
        {
            get
            {
                return Owner;
            }
        }

        public IWorkspace SupervisionInnerWorkspace
        {
            get
            {
                if (supervisionInnerWorkSpace != null)
                {
                    supervisionInnerWorkSpace.EnableDragDropGlobalListeners = true;
                }

                if (supervisionInnerWorkSpace == null || !Frame.InnerWorkspaces.Contains(supervisionInnerWorkSpace))
                {
                    supervisionInnerWorkSpace = Frame.CreateInnerWorkspace("SupervisionWorkArea", true);
                    RaiseViewModelPropertyChanged(() => SupervisionInnerWorkspace);
                }

                return supervisionInnerWorkSpace;
            }
        }

        public override string HeaderText
        {
            get { return TextResources.LabelProjectExplorer; }
        }

        /// <summary>
        /// Reports only the control tree's root; the supervision root is not exposed here.
        /// </summary>
        public override ISystemsDomainRootViewModel DomainRoot
        {
            get
            {
                return ProjectControlItems.FirstOrDefault() as ProjectRootViewModel;
            }
        }

        /// <summary>
        /// The lite product always uses the control selection; otherwise the control selection is
        /// used only while the control tree has focus. For example, in the full product after the
        /// control tree loses focus, the supervision selection supplies the menu.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                object selectedItem = (BrandingResourceMapper.IsInstalledProductLite || isFirstIndexSelected) ?
                        ControlSelectedItem : SupervisionSelectedItem;

                if (selectedItem != null)
                {
                    // Tree items can arrive as visual elements, so the element's DataContext is
                    // taken as the view model; otherwise the item itself must be one.
                    var viewModel = selectedItem is FrameworkElement element ? element.DataContext as IViewModel : selectedItem as IViewModel;

                    // The busy check is made on the selected item itself, not on the resolved view
                    // model, and a busy item yields no commands at all.
                    if ((selectedItem as IBusyIndicator)?.IsBusy == true)
                    {
                        return null;
                    }

                    return Owner.DomainObjectService.GetContextMenuCommands(viewModel.Model, viewModel, null, false);
                }

                // With nothing selected in the chosen tree, the base explorer's commands apply.
                return base.Commands;
            }
        }

        private ProjectRootViewModel ControlRoot
        {
            // The null-conditional operator returns null before LoadDataContext has created the
            // collection.
            get { return ProjectControlItems?.FirstOrDefault() as ProjectRootViewModel; }
        }

        private ProjectRootViewModel SupervisionRoot
        {
            get { return ProjectSupervisionItems?.FirstOrDefault() as ProjectRootViewModel; }
        }

        /// <summary>
        /// Both collections are replaced with new empty ones before the query runs, so any old
        /// roots are dropped and bindings see the new instances.
        /// </summary>
        public override void LoadDataContext()
        {
            ProjectControlItems = new SuspendableObservableCollection<ITreeListViewItemViewModel>();
            ProjectSupervisionItems = new SuspendableObservableCollection<ITreeListViewItemViewModel>();

            // Produces the loading text from two resource strings followed by a literal "...".
            LoadingIndicatorInformation = string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}",
                              TextResources.ActionLoading,
                              TextResources.LabelProjectExplorer,
                              "...");

            ((ServiceInvocation)Owner.DomainObjectService.ExecuteQuery(new GetProjectRoot())).ProceedWith(res =>
            {
                var result = (ResultObject<ProjectDomainRoot>)res;

                // The domain root is stored as the frame content; CleanUpUnmanagedResources later
                // casts it back to ProjectDomainRoot to unsubscribe.
                SetFrameContentRoot(result.Result);

                var projects = result.Result.Projects;
                // Control project
                var rootControlProject = AddProject(
                    result,
                    projects.OfType<ControlProject>().OrderBy(x => x.Key));

                rootControlProject.ProjectType = typeof(ControlProject);
                rootControlProject.WorkSpaceVisibility = Visibility.Visible;
                rootControlProject.IsProjectSelected = true;

                ProjectControlItems.Add(rootControlProject);
                ControlSelectedItem = rootControlProject;

                // Supervision project
                var rootSupervisionProject =
                   AddProject(
                       result,
                       projects.OfType<SupervisionProject>());

                rootSupervisionProject.ProjectType = typeof(SupervisionProject);
                // In WPF, Collapsed takes no layout space and Hidden keeps it, so the lite product
                // removes the supervision area from layout and the full product only hides it.
                rootSupervisionProject.WorkSpaceVisibility = BrandingResourceMapper.IsInstalledProductLite ? Visibility.Collapsed : Visibility.Hidden;
                rootSupervisionProject.IsProjectSelected = false;

                ProjectSupervisionItems.Add(rootSupervisionProject);
                SupervisionSelectedItem = rootSupervisionProject;

                // Subscribing only after both roots exist matters, because
                // ChildrenCollectionChanged calls First() on both item collections.
                projects.CollectionChanged += ChildrenCollectionChanged;
                this.LoadDataContextFinished();

                // Re-enabling frames is queued at ContextIdle, so it runs after dispatcher work of
                // higher priority that is already pending.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
               {
                   CloseFrameHandler.EnableFrames(Frame, true, true);
               }));
            });

        }

        /// <summary>
        /// The root view model is built from the whole domain root with no owner, and each project
        /// view model is built under the root's frame with the root as its owner. The root also
        /// takes System and Key from this explorer's Model, so both trees carry the same system
        /// identity.
        /// </summary>
        private ProjectRootViewModel AddProject(ResultObject<ProjectDomainRoot> root, IEnumerable<Project.Project> projects)
        {
            var rootProject = ViewModelFactory.CreateViewModel<ProjectRootViewModel, ProjectDomainRoot>(
                root.Result, Owner, null, new ViewModelExtraConstructionStateInfo { Owner = null as IViewModel });

            projects.ForEach(project =>
            {
                var projectViewModel = Frame.ViewModelFactory.CreateViewModel(
                    project, rootProject.Frame, null, new ViewModelExtraConstructionStateInfo { Owner = rootProject });
                rootProject.Children.Add(projectViewModel as ITreeListViewItemViewModel);
            });

            rootProject.System = Model.Identifier;
            rootProject.Key = Model.Key;

            return rootProject;
        }

        /// <summary>
        /// Only Add and Remove are handled; Replace, Move and Reset are ignored.
        /// </summary>
        void ChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A SupervisionProject goes into the supervision tree and any other Project
                    // goes into the control tree, and each new item becomes that tree's selection.
                    // Items that are not Project instances are skipped by OfType.
                    e.NewItems.OfType<Project.Project>().ToList().ForEach(project =>
                    {
                        if (project is SupervisionProject)
                        {
                            var projectRootSupervision = ProjectSupervisionItems.First();
                            var supervisionProject = (ITreeListViewItemViewModel)Frame.ViewModelFactory.CreateViewModel(
                                    project, ((ProjectTreeItemViewModel)projectRootSupervision).Frame, null, new ViewModelExtraConstructionStateInfo { Owner = (IViewModel)projectRootSupervision });
                            projectRootSupervision.Children.Add(supervisionProject);
                            SupervisionSelectedItem = supervisionProject;
                        }
                        else
                        {
                            var projectRootControl = ProjectControlItems.First();

                            var projectViewModel = (ITreeListViewItemViewModel)Frame.ViewModelFactory.CreateViewModel(
                                    project, ((ProjectTreeItemViewModel)projectRootControl).Frame, null, new ViewModelExtraConstructionStateInfo { Owner = (IViewModel)projectRootControl });

                            projectRootControl.Children.Add(projectViewModel);
                            ControlSelectedItem = projectViewModel;
                        }
                    });
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A removed project is looked up by model in both trees, and it is dropped
                    // from whichever tree holds it.
                    e.OldItems.Cast<Project.Project>().ToList().ForEach(project =>
                   {
                       var projectToRemove = ProjectControlItems.First().Children
                           .FirstOrDefault(x => ((InteractiveViewModelBase)x).Model == project);

                       if (projectToRemove != null)
                       {
                           // Removing an ISafeProject turns off FocusOnSelectionChange for 1000
                           // ms. Any earlier timer is closed first, so only one restore is ever
                           // pending.
                           if (((projectToRemove as InteractiveViewModelBase)?.Model) is ISafeProject)
                           {
                               FocusOnSelectionChange = false;
                               CloseFocusOnSelectionChangeTimer();
                               focusOnSelectionChangeTimer = new DispatcherTimer();
                               focusOnSelectionChangeTimer.Tick += FocusOnSelectionChangeTimerElapsed;
                               focusOnSelectionChangeTimer.Interval = TimeSpan.FromMilliseconds(1000);
                               focusOnSelectionChangeTimer.Start();
                           }

                           ProjectControlItems.First().Children.Remove(projectToRemove);
                       }

                       var supervitionProjectToRemove = ProjectSupervisionItems.First().Children
                           .FirstOrDefault(x => ((InteractiveViewModelBase)x).Model == project);

                       if (supervitionProjectToRemove != null)
                       {
                           ProjectSupervisionItems.First().Children.Remove(supervitionProjectToRemove);
                       }
                   });
                    break;
            }
        }

        /// <summary>
        /// The timer runs once: it sets the flag back on the dispatcher thread and then disposes of
        /// itself through CloseFocusOnSelectionChangeTimer.
        /// </summary>
        private void FocusOnSelectionChangeTimerElapsed(object sender, EventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => FocusOnSelectionChange = true);
            CloseFocusOnSelectionChangeTimer();
        }

        /// <summary>
        /// Does nothing when no timer exists; otherwise it unhooks the handler before stopping the
        /// timer so that no further tick reaches it.
        /// </summary>
        private void CloseFocusOnSelectionChangeTimer()
        {
            if (focusOnSelectionChangeTimer != null)
            {
                focusOnSelectionChangeTimer.Tick -= FocusOnSelectionChangeTimerElapsed;
                focusOnSelectionChangeTimer.Stop();
                focusOnSelectionChangeTimer = null;
            }
        }

        /// <summary>
        /// Adds to the base extensions only those meta-extensions whose Stage is "Projects" and
        /// whose FrameContentType is GraphicDesign.
        /// </summary>
        public override IEnumerable<IClientExtension> Extensions()
        {
            var extensions = new List<IClientExtension>();
            extensions.AddRange(base.Extensions());

            var graphicDesignExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
                (IMetaExtension e) => e.Stage == "Projects" && e.FrameContentType == typeof(GraphicDesign));

            extensions.AddRange(graphicDesignExtensions);

            return extensions;
        }

        /// <summary>
        /// Returns an invalid drag status with no effects, so nothing can be dragged from this
        /// explorer.
        /// </summary>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            return new DragStatus
            {
                DragDropValid = false,
                Effects = DragDropEffects.None,
                DropPosition = DragDropPosition.Center,
                Information = string.Empty
            };
        }

        /// <summary>
        /// A ControlProject pins and selects the control root, and any other project type pins and
        /// selects the supervision root. The matching ProjectViewModel is then found by model and
        /// expanded if it is collapsed. If no view model matches, the root stays pinned and
        /// selected but no navigation happens.
        /// </summary>
        public void NavigateToProject(Project.Project project, InstanceFacet instanceFacet, string projectFacetPath, ProjectFacet projectFacet)
        {
            if (project is ControlProject)
            {
                ControlRoot.IsProjectPinned = true;
                ControlRoot.IsProjectSelected = true;
            }
            else
            {
                SupervisionRoot.IsProjectPinned = true;
                SupervisionRoot.IsProjectSelected = true;
            }

            var projectVm = (project is ControlProject
                ? ProjectControlItems.First()
                : ProjectSupervisionItems.First())
            .Children
            .OfType<ProjectViewModel>()
            .FirstOrDefault(x => x.Model == project);

            if (projectVm != null && !projectVm.IsExpanded)
            {
                projectVm.IsExpanded = true;
            }

            projectVm?.NavigateToContainerAndFacet(projectFacetPath, instanceFacet, projectFacet);
        }

        public bool IsUnsavedChanges { get; set; }
        
        /// <summary>
        /// The help topic depends on which root is visible: the control browser topic when the
        /// control workspace is Visible, otherwise the supervision topic. Items that carry their
        /// own HelpItem get null.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (ControlRoot.WorkSpaceVisibility == Visibility.Visible)
            {
                return item.HelpItem != null
                    ? null
                    : new HelpContext("PE.ControlProjectBrowser", false, "");
            }
            else
            {
                return item.HelpItem != null
                ? null
                    : new HelpContext("PE.SupervisionrootFolderEntity", false, "");
            }
        }

        /// <summary>
        /// Claims help requests only when the element that raised them is bound directly to this
        /// view model.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.OriginalSource is FrameworkElement originalElement &&
                originalElement.DataContext == this;
        }

        /// <summary>
        /// Uses the workspace fields rather than the properties, so cleanup never creates a new
        /// workspace. Open frames in each workspace are closed before the workspace itself, and
        /// FrameClosing is set first.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            FrameClosing = true;
            controlInnerWorkSpace?.AllFrames.ForEach(frame =>
            {
                if (!frame.IsClosed)
                {
                    frame.TryClose();
                }
            });

            supervisionInnerWorkSpace?.AllFrames.ForEach(frame =>
            {
                if (!frame.IsClosed)
                {
                    frame.TryClose();
                }
            });

            controlInnerWorkSpace?.TryClose();
            supervisionInnerWorkSpace?.TryClose();

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Unhooks the handler added in LoadDataContext from the same Projects collection it was
        /// attached to.
        /// </summary>
        protected override void CleanUpUnmanagedResources()
        {
            ((ProjectDomainRoot)FrameContentRoot).Projects.CollectionChanged -= ChildrenCollectionChanged;
            base.CleanUpUnmanagedResources();
        }

        private SuspendableObservableCollection<ITreeListViewItemViewModel> _projectControlItems;
        private SuspendableObservableCollection<ITreeListViewItemViewModel> _projectSupervisionItems;

        /// <summary>
        /// True while the control tree holds focus, as set by the focus commands.
        /// </summary>
        private bool isFirstIndexSelected;
        /// <summary>
        /// Holds the one pending restore timer; it is null when no restore is scheduled.
        /// </summary>
        private DispatcherTimer focusOnSelectionChangeTimer;
        private object _controlSelectedItem;
        private object _supervisionSelectedItem;
        private bool _focusOnSelectionChange;
        /// <summary>
        /// Cached inner workspaces; they stay null until the matching workspace property is first
        /// read.
        /// </summary>
        IWorkspace controlInnerWorkSpace;
        IWorkspace supervisionInnerWorkSpace;
    }
}
