/*
 * Shows a cluster's IoServices as child nodes in the explorer and keeps those children in step
 * with the collection. The constructor takes the cluster from the parent's model, projects
 * IoServices into view models, copies them into Children and subscribes to CollectionChanged.
 * CleanUpmanagedResources disposes the projection and unsubscribes. Added servers get new view
 * models from the frame's factory and are selected in the project explorer; removed servers are
 * matched by identifier. openServiceFrame climbs from cluster to project to open a closable
 * service list frame in the project's inner workspace.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    using JaldeMex.ProcessExpert.Client;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.Vjc.Project;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using TransientBase = JaldeMex.ProcessExpert.Core.DataObjects.TransientBase<Vjc.Project.Cluster>;
    using ClientEssentials.UIFramework.Helpers;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.ProgressStatus;
    using ProjectWorkArea.Resources;

    public class ServicesViewModel : TransientItemViewModel, IContextualHelpProvider, IProgressStateProvider
    {
        /// <summary>
        /// Set from the parent's model. The constructor reads IoServices from it straight away, so
        /// a parent wrapping a Cluster is required.
        /// </summary>
        private readonly Cluster cluster;
        private readonly VjcServices vjcServices;
        #region Public properties

        /// <summary>
        /// Children receives a copy of this projection at construction; later changes reach
        /// Children through ServicesCollectionChanged, not through this collection.
        /// </summary>
        private ObservableTransformedCollection<ITreeListViewItemViewModel> Services { get; set; }

        public override string Identifier
        {
            get
            {
                return "Services";
            }
        }

        /// <summary>
        /// These progress-state members return fixed values, so this node never reports a lock,
        /// progress icon, visible progress or tooltip.
        /// </summary>
        public bool IsBaseEntityLocked => false;

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        #endregion // Public properties

        #region Constructors and Initialization

        public ServicesViewModel(VjcServices model, ITreeListViewItemViewModel parent, IViewFrame viewFrame):
            base((object)model, parent, viewFrame)
        {

            this.vjcServices = model;
            CanExpandCollapseAll = true;
            IconResourceKey = "Vjc_Services";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            BackgroundBrushKey = "ContainerGray";
            if (parent != null)
            {
                this.cluster = (Cluster)((IViewModel)parent).Model;
            }

            Services = this.cluster.IoServices.AsViewModelCollection<PeService, ITreeListViewItemViewModel>(this);

            // ToList takes a snapshot, so Children and Services are separate lists from here on.
            this.Children.AddRange(Services.ToList());

            // This handler must be removed in CleanUpmanagedResources, otherwise the cluster's
            // collection keeps a reference to this node.
            this.cluster.IoServices.CollectionChanged += ServicesCollectionChanged;
        }


        #endregion // Constructors and Initialization

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // The unsubscribe below runs whether or not Services was set.
            if (Services != null)
            {
                Services.Dispose();
            }
            this.cluster.IoServices.CollectionChanged -= ServicesCollectionChanged;
        }


        #region Callbacks Methods
        private void ServicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            // Only Add and Remove are handled; Replace, Move and Reset leave Children unchanged.
            switch (e.Action)
            {

                case NotifyCollectionChangedAction.Add:

                    e.NewItems.OfType<IoServer>().ToList().ForEach(service =>
                    {
                        // Each added server gets a fresh view model from the frame's factory with
                        // this node as Owner, not an item from the Services projection.
                        ITreeListViewItemViewModel servicesViewModel = (ITreeListViewItemViewModel)this.Frame.ViewModelFactory.CreateViewModel(service, this.Frame, null, new ViewModelExtraConstructionStateInfo() { Owner = this });
                        this.Children.Add(servicesViewModel);
                        ProjectExplorerViewModel vm = this.Frame.Content as ProjectExplorerViewModel;
                        if (vm != null)
                        {
                            // Clearing the selection first means the assignment that follows is
                            // always a change from null to the new child.
                            vm.SupervisionSelectedItem = null;
                            vm.SupervisionSelectedItem = servicesViewModel;
                        }
                    });
                    break;
                case NotifyCollectionChangedAction.Remove:

                    // Only IoServer items are looked up; other item types in OldItems are skipped,
                    // as with the OfType filter used for Add.
                    e.OldItems.OfType<IoServer>().ToList().ForEach(service =>
                    {
                        // Matches by identifier ignoring case; a child that is not an
                        // IoServerViewModel is not matched.
                        ITreeListViewItemViewModel serviceItemVM = this.Children.FirstOrDefault(x => x is IoServerViewModel && string.Equals(((IoServerViewModel)x).Identifier, service.Identifier, StringComparison.OrdinalIgnoreCase));
                        // Only the first matching child is removed per removed server, so two
                        // children with the same identifier need two removals.
                        if (serviceItemVM != null)
                        {
                            this.Children.Remove(serviceItemVM);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// The casts use "as" but the results are used without checks, so the parent chain must be
        /// ClusterViewModel, then VjcProjectViewModel, then ProjectRootViewModel.
        /// </summary>
        public void openServiceFrame()
        {
            ClusterViewModel clusterVm = Parent as ClusterViewModel;
            VjcProjectViewModel ownerProject = clusterVm.Parent as VjcProjectViewModel;
            var projRoot = (ProjectRootViewModel)ownerProject.Parent;
            VjcProject project = ownerProject.Model as VjcProject;

            string groupId = project.Key.ToString(CultureInfo.InvariantCulture);

            // The frame is keyed by the services' TargetKey. Its content is built lazily by the
            // factory lambda as a ServiceListFrameViewModel over this node.
            var creationParameters = new FrameCreationParameters(ownerProject.Frame.System, ownerProject.Frame.Domain, "ProjectExplorer", typeof(ServiceListFrameViewModel), this.vjcServices.TargetKey, () => new ServiceListFrameViewModel(this)) { IsClosable = true };

            IViewFrame viewFrame = ownerProject.GetInnerWorkSpace().OpenFrame(creationParameters);
            // The frame is locked for viewing against the cluster model, with the services lock
            // message.
            viewFrame.LockForViewing(clusterVm.Model, ProjectTextResources.ServicesLockMessage);
            viewFrame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, "Services", ownerProject.Identifier);
            // Produces a tooltip such as "'Proj1.Cluster1' Services", where Proj1 is the cluster
            // parent's identifier.
            viewFrame.TitleToolTip = string.Format(
                CultureInfo.CurrentCulture,
                "'{0}.{1}' {2}",
                cluster.Parent.Identifier,
                cluster.Identifier,
                "Services");
            viewFrame.IconResourceKey = IconResourceKey;
            // Data is loaded last, after the lock, title, tooltip and icon are in place.
            viewFrame.LoadData();
        }

        private void InitializeContainerWorkSpace()
        {

        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims help only when no specific help item is given.
            return (item.HelpItem == null);
        }
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.ServiceEntity", false, "");
        }
        #endregion // Callbacks Methods
    }
}
