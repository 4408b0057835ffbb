/*
 * Provides the explorer folder node for a cluster's Tags. It watches the cluster's tag collection
 * and tells the base class whether any tag containers remain. The constructor reads the cluster
 * from the parent's model and subscribes to the change event, and CleanUpmanagedResources
 * unsubscribes. Change events raised off the UI thread are re-posted to the WPF dispatcher, so the
 * base update always runs there. Facet auto-assignment follows the owning project's setting, while
 * the progress members and reorder answer return fixed values.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System.Windows;

    using ProjectWorkArea.Explorer;
    using ProjectWorkArea.Interfaces;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework;
    using System.Windows.Media;

    using Project = JaldeMex.ProcessExpert.Vjc.Project;

    public class TagsViewModel : ContainerExplorerViewModel, IContainerInformation, IContextualHelpProvider, JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus.IProgressStateProvider
    {
        private readonly Project.Cluster cluster;

        public override string Identifier
        {
            get
            {
                return "Tags";
            }
        }

        /// <summary>
        /// Gets a value indicating whether auto assign of facet is allowed or not
        /// </summary>
        public override bool AutoAssignFacets
        {
            get
            {
                // Reads the project's setting on every access, so it tracks changes to it. The
                // cast requires the cluster's parent to be a Project.
                return ((JaldeMex.ProcessExpert.Project.Project)this.cluster.Parent).AutoAssignFacets;
            }
        }

        #region Public Constructors

        public TagsViewModel(Project.Tags model, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(model, ((ViewModelBase)parent).Model as JaldeMex.ProcessExpert.Project.ProjectItem, parent, viewFrame)
        {
            // The base receives the parent's model through "as", but this line casts base.Parent's
            // model directly, so the parent must wrap a Cluster.
            this.cluster = (Project.Cluster)((ViewModelBase)base.Parent).Model;
            this.IconResourceKey = "Vjc_Tags";
            this.IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";
            ((System.Collections.Specialized.INotifyCollectionChanged)cluster.Tags).CollectionChanged += this.ContainersCollectionChanged;
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            ((System.Collections.Specialized.INotifyCollectionChanged)cluster.Tags).CollectionChanged -= this.ContainersCollectionChanged;
        }

        #endregion // Public Constructors

        #region Callbacks Methods

        /// <summary>
        /// Callback for change to the container collection
        /// </summary>
        /// <param name="sender">sender of the notification</param>
        /// <param name="e">Event Arguments</param>
        private void ContainersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Off the UI thread, the same handler is queued on the dispatcher with the same
            // arguments and this call returns. The queued call passes CheckAccess and continues
            // below.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                System.Action<object, System.Collections.Specialized.NotifyCollectionChangedEventArgs> action = new System.Action<object, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(this.ContainersCollectionChanged);
                Application.Current.Dispatcher.BeginInvoke(action, sender, e);
                return;
            }

            // Count is read when the handler runs, not when the event fired. For example, after
            // two queued removes that empty the collection, both queued calls pass false.
            this.OnContainersCollectionChanged(cluster.Tags.Count > 0);
        }

        #endregion // Callbacks Methods

        #region IContainerInformation Members

        public string GetContainerType
        {
            get
            {
                return "Tags";
            }
        }

        public bool IsBaseEntityLocked => false;

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        /// <summary>
        /// Reordering is never allowed from this node.
        /// </summary>
        public bool AllowContainerReorder()
        {
            return false;
        }
        #endregion // IContainerInformation Members

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.Tagsfolder", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every help request, whatever the item or context.
            return true;
        }
    }
}
