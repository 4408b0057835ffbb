/*
 * Builds the supervision assignment pane's list of container view models for a Vjc project and
 * keeps it in step with the project: one project container, one per page, and one per tag of every
 * cluster. The constructor fills the list from a background task that runs each change through the
 * WPF dispatcher. It then subscribes to the project's cluster and page collections, and to each
 * cluster's tag collection, whose handlers add or remove the matching view models on the
 * dispatcher. When loading ends, a continuation picks a starting selection, clears Busy and runs a
 * one-shot callback. CleanUpUnmanagedResources detaches every handler; the pane also supplies
 * contextual help, container-name calculation and navigation to a facet.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.Specialized;
    using System.Windows;
    using ProjectWorkArea = JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
    using Vjc = JaldeMex.ProcessExpert.Vjc.Project;
    using Instance = JaldeMex.ProcessExpert.Instantiation;
    using ClientEssentials = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using ProjectWorkAreaInterfaces = JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
    using ApplicationModel = JaldeMex.ProcessExpert.Application;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using Utilities = JaldeMex.ProcessExpert.Utilities;
    using WorkArea = JaldeMex.ProcessExpert.ProjectWorkArea;
    using ExplorerCommon = JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using Project = JaldeMex.ProcessExpert.Project;

    public class SupervisionContainersPaneViewModel : ProjectWorkArea.ContainersPaneViewModel, ProjectWorkAreaInterfaces.INavigationToFacet, ClientEssentials.IContextualHelpProvider
    {
        /// <summary>
        /// Kept so CleanUpUnmanagedResources can unsubscribe from the same Clusters and Pages
        /// collections this instance subscribed to.
        /// </summary>
        private readonly Vjc.VjcProject project;
        public ProjectContainerViewModel ProjectContainerViewModel { get; private set; }

        /// <summary>
        /// Invoked at most once, at the end of OnContainersLoaded, and then reset to null, so a
        /// value assigned after the initial load has finished is not called by this class.
        /// </summary>
        public System.Action OnContainersLoadedCallBack { get; set; }

        /// <summary>
        /// Consumed by PagesCollectionChanged: while true, the next page added is selected and put
        /// into edit mode, and the flag is reset to false.
        /// </summary>
        public bool IsCreatePageCommandActivated { get; set; }
        public SupervisionContainersPaneViewModel(Vjc.VjcProject project, ClientEssentials.IViewFrame frame)
            : base(project, frame)
        {
            this.project = project;
            this.AllowDragDropContainer = false;
            this.AllowOnlyDropContainer = true;
            this.BackgroundBrushKey = "BR_SE_Honeysuckle_orange";
            // Stays true until OnContainersLoaded runs after the initial fill.
            this.Busy = true;
            this.ContainerPreferenceVisibility = false;
            // The load continuation runs on the UI context when the pane is built on a thread that
            // has one, otherwise on the default pool scheduler.
            TaskScheduler uiContext = SynchronizationContext.Current == null
                ? TaskScheduler.Default
                : TaskScheduler.FromCurrentSynchronizationContext();

            Task.Factory.StartNew(() =>
            {
                // Containers is only changed through the application dispatcher, both here and in
                // the change handlers, even though this body runs on a pool thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    this.ProjectContainerViewModel = new ProjectContainerViewModel(project, this, frame);
                    // Added first, so it sits at index 0 and is what OnContainersLoaded selects
                    // when nothing else is selected.
                    this.Containers.Add(this.ProjectContainerViewModel);
                    this.Containers.AddRange(project.Pages.Select(page => new PageContainerViewModel(page, this, this.Frame)));
                    foreach (var cluster in project.Clusters)
                    {
                        this.CreateContainersForCluster(frame, cluster);
                    }
                });

                // Subscriptions are made after the initial contents are added, so the handlers
                // only see later changes.
                project.Clusters.CollectionChanged += this.ClustersCollectionChanged;
                project.Pages.CollectionChanged += this.PagesCollectionChanged;
            }).ContinueWith(this.OnLoadCompleted, uiContext);
        }

        /// <summary>
        /// Each cluster passed here gets a tag-collection subscription that
        /// ClustersCollectionChanged or CleanUpUnmanagedResources must remove.
        /// </summary>
        private void CreateContainersForCluster(ClientEssentials.IViewFrame frame, Vjc.Cluster cluster)
        {
            this.Containers.AddRange(cluster.Tags.Select(tag => new TagContainerViewModel(tag, this, new TagParentContext { Cluster = cluster }, this.Frame)));
            cluster.Tags.CollectionChanged += this.TagsCollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove are handled; Replace, Move and Reset change nothing in Containers.
        /// </summary>
        private void TagsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var tags = e.NewItems.OfType<Vjc.TagContainer>();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The parent context is taken from each tag's Parent, since the sender cluster
                    // is not used here.
                    this.Containers.AddRange(tags.Select(tag => new TagContainerViewModel(tag, this, new TagParentContext { Cluster = tag.Parent }, this.Frame)));
                });
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var tags = e.OldItems.OfType<Vjc.VjcRecordContainer>().Where(tag => tag != null);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // First throws InvalidOperationException if a removed tag has no view
                        // model in Containers; the queries are evaluated lazily inside the
                        // dispatcher call.
                        this.Containers.RemoveRange(tags.Select(container => this.Containers.First(item => item.Model == container)));
                    });
            }
        }

        private void PagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var pages = e.NewItems.OfType<Vjc.Page>();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Containers.AddRange(pages.Select(page =>
                            {
                                var pagecontainerViewModel = new PageContainerViewModel(page, this, this.Frame);
                                // Auto scroll-and-select is switched off while the page is added
                                // and switched back on by the queued background action below,
                                // after BringToViewItem is set.
                                this.ScrollAndSelectNewlyAddedItem = false;
                                Utilities.WPF.DispatchHelper.DispatcherQueueBackground(() =>
                                {
                                    this.BringToViewItem = pagecontainerViewModel;
                                    // Because the first queued action resets the flag, a batch of
                                    // two added pages gets only the first page selected and put
                                    // into editing.
                                    if (this.IsCreatePageCommandActivated)
                                    {
                                        this.IsCreatePageCommandActivated = false;
                                        pagecontainerViewModel.IsSelected = true;
                                        pagecontainerViewModel.IsEditing = true;
                                    }
                                    this.ScrollAndSelectNewlyAddedItem = true;
                                });
                                return pagecontainerViewModel;
                            }));
                    });
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var pages = e.OldItems.OfType<Vjc.Page>().Where(page => page != null);
                // Materialised with ToList before dispatching; every container whose Model is the
                // removed page is dropped, and a page with no container removes nothing.
                var pagesToRemove = pages.SelectMany(page => this.Containers.Where(container => container.Model == page)).ToList();
                System.Windows.Application.Current.Dispatcher.Invoke(() => this.Containers.RemoveRange(pagesToRemove));
            }
        }

        private void ClustersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var clusters = e.NewItems.OfType<Vjc.Cluster>();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var cluster in clusters)
                    {
                        this.CreateContainersForCluster(this.Frame, cluster);
                    }
                });
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var clusters = e.OldItems.OfType<Vjc.Cluster>().Where(cluster => cluster != null);

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var cluster in clusters)
                    {
                        // Matches the cluster's server and client event containers plus any
                        // container whose FullPath contains the identifier followed by \Tags, e.g.
                        // identifier C1 matches paths containing C1\Tags.
                        var containersToRemove = this.Containers.Where(container => container.Model == cluster.ServerEvents || container.Model == cluster.ClientEvents
                                || container.FullPath.Contains(cluster.Identifier + "\\Tags")).ToList();
                        // Adds the view model for each tag still in the cluster; First throws if
                        // one is missing.
                        containersToRemove.AddRange(cluster.Tags.Select(tagContainer => this.Containers.First(container =>
                            container.Model == tagContainer)));
                        this.Containers.RemoveRange(containersToRemove);
                        // Undoes the subscription made in CreateContainersForCluster.
                        cluster.Tags.CollectionChanged -= this.TagsCollectionChanged;
                    }
                });
            }
        }

        private void OnLoadCompleted(Task task)
        {
            // IsCompleted is also true for a faulted or cancelled task, so the pane leaves the
            // busy state even if the load failed.
            if (task.IsCompleted)
            {
                // Runs on the continuation's thread; at Send priority the Invoke executes
                // OnContainersLoaded synchronously.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Send, new DispatcherOperationCallback(this.OnContainersLoaded), this);
            }
        }

        private object OnContainersLoaded(object arg)
        {
            // Falls back to the first container, normally the project container, when there is no
            // selection or the selected container's facet list has RequestedIndex -1.
            if (this.SelectedContainer == null || ((ClientEssentials.BaseVirtualQueryableCollection<ExplorerCommon.ProjectFacetViewModel, Project.ProjectFacet>)((WorkArea.BaseContainerViewModel)this.SelectedContainer).ProjectFacets).RequestedIndex == -1)
            {
                this.SelectedGridContainer = this.Containers.FirstOrDefault();
            }

            this.ScrollAndSelectNewlyAddedItem = true;
            this.Busy = false;
            if (OnContainersLoadedCallBack != null)
            {
                OnContainersLoadedCallBack();
                OnContainersLoadedCallBack = null;
            }
            return null;
        }

        protected override void CleanUpUnmanagedResources()
        {
            project.Clusters.CollectionChanged -= this.ClustersCollectionChanged;
            project.Pages.CollectionChanged -= this.PagesCollectionChanged;
            foreach (var clusther in project.Clusters)
            {
                clusther.Tags.CollectionChanged -= this.TagsCollectionChanged;
            }
            base.CleanUpUnmanagedResources();
        }

        public ClientEssentials.HelpContext GetHelpContext(ClientEssentials.ContextualHelpData item, ClientEssentials.ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same fixed help key whatever item is asked for.
            return new ClientEssentials.HelpContext("PE.AssignmentPane", false, "");
        }

        public bool CanHandle(ClientEssentials.ContextualHelpData item, ClientEssentials.ContextualHelpInvokeContext invokeContext)
        {
            // Only claims requests that carry no specific help item, leaving item-level help to
            // other providers.
            return item.HelpItem == null;
        }

        public override void ExecuteContainerNameCommand(List<ApplicationModel.ApplicationInstance> instances, List<Instance.Folder> folders, List<ApplicationModel.InstanceFacet> facets)
        {
            var command = new Vjc.Commands.CalculateSupervisionContainerNameCommand
            {
                Folders = folders,
                Instances = instances,
                Target = this.Project,

                Facets = facets
            };
            var commandInvocation = this.Frame.DomainObjectService.ExecuteCommand(command);
            // When the name calculation finishes, the container dialog is opened; the second
            // argument is true when no instance list was given.
            commandInvocation.ProceedWith(() => CreateContainerDialog(commandInvocation.Result as Project.Commands.CalculateContainerNameResult, instances == null));
            commandInvocation.PostInvocationCompleteHandleBusyStatus(() =>
            {
                // On a faulted result, the project container's busy and assignment flags are
                // cleared so it does not stay locked.
                if (commandInvocation.Result != null && commandInvocation.Result.Fault != null)
                {
                    // This local shadows the property of the same name and is found by model type
                    // instead.
                    var ProjectContainerViewModel = this.Containers.FirstOrDefault(x => x.Model is Project.Project);
                    if (ProjectContainerViewModel != null)
                    {
                        ProjectContainerViewModel.IsBusy = false;
                        ProjectContainerViewModel.AssignmentInProgress = false;
                    }
                }
            }, true);
        }

        public override WorkArea.AssignmentViewer.ViewModels.AssignmentViewerViewModel GetDataContext(Project.Commands.CalculateContainerNameResult result)
        {
            // Gives the viewer the calculated container list and a back-reference to this pane.
            return new VjcAssignmentViewerViewModel(this.Project, this.Frame, this, result.ContainerList.ToList()) { containersPaneViewModel = this };
        }

        public void NavigateToFacet(string projectFacetpath, Project.ProjectFacet projectFacet, ExplorerCommon.ProjectViewModel projectViewModel)
        {
            var sectionIdentifier = projectFacet.Parent.Identifier;
            // The target container is the one whose Identifier equals the facet's parent
            // identifier; when none matches, nothing happens.
            var container = this.Containers.FirstOrDefault(x => x.Identifier.Equals(sectionIdentifier));
            if (container != null)
            {
                // Deferred to Loaded priority so the grid switches container before the facet is
                // selected inside it.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    this.SelectedGridContainer = container;
                    ((WorkArea.BaseContainerViewModel)(object)this.SelectedGridContainer)?.SelectItem(projectFacet);
                }));
            }
        }
    }
}
