namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Media;

    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.Properties;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
    using JaldeMex.ProcessExpert.ClientEssentials.ValidationEngine;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.ProjectWorkArea;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
    using JaldeMex.ProcessExpert.Vjc.Client.Resources;
    using JaldeMex.ProcessExpert.Vjc.Project;

    /// <summary>
    /// Cluster
    /// </summary>
    public class ClusterViewModel : ProjectItemViewModel, IProgressStateProvider, IContextualHelpProvider, ICommandExecution, IGeneratable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterViewModel" /> class.
        /// </summary>
        /// <param name="cluster">Cluster for which view model is being instantiated.</param>
        /// <param name="parent">The Parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        public ClusterViewModel(Cluster cluster, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(cluster, parent, viewFrame)
        {
            // Icon and brush keys are resource names resolved by the view.
            this.IconResourceKey = "Vjc_Cluster";
            this.IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";

            SuspendableObservableCollection<ITreeListViewItemViewModel> viewModelItems = new SuspendableObservableCollection<ITreeListViewItemViewModel>();

            // Tags and Services are placeholder models keyed to the cluster, so they are created
            // here for every cluster.
            viewModelItems.Add(new TagsViewModel(new Tags { TargetKey = cluster.Key, Identifier = "Tags" }, this, this.Frame));
            viewModelItems.Add(new ServicesViewModel(new VjcServices { TargetKey = cluster.Key, Identifier = "Services" }, this, this.Frame));

            // Event nodes appear only when the cluster has that event set, so a cluster can have
            // two, three or four children.
            if (cluster.ClientEvents != null)
            {
                viewModelItems.Add(new EventsViewModel(cluster.ClientEvents, this, this.Frame) { Identifier = "ClientEvents" });
            }

            if (cluster.ServerEvents != null)
            {
                viewModelItems.Add(new EventsViewModel(cluster.ServerEvents, this, this.Frame) { Identifier = "ServerEvents" });
            }

            // The list is fully built before it is assigned, so the tree gets it in one step.
            this.Children = viewModelItems;
        }

        /// <summary>
        /// Cleans up the unmanaged resources of the derived view model.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Children that implement IDisposable are disposed before the base cleanup runs.
            foreach (var item in this.Children.OfType<IDisposable>())
            {
                item.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        #region Auto Update Methods and event handlers

        /// <summary>
        /// Indicates whether the item is showing properties.
        /// </summary>
        /// <returns>True if the its able to show properties; otherwise false.</returns>
        public override bool CanShowProperties()
        {
            return true;
        }

        #endregion
        #region IProgressStateProvider Members

        /// <summary>
        /// Gets the progress icon to be rendered with this item.
        /// </summary>
        public System.Windows.Media.Geometry ProgressIcon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether progress of this state is visible or not.
        /// </summary>
        public bool IsProgressStateVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the tool tip to be used with the progress icon.
        /// </summary>
        public string ProgressTooltip
        {
            get { return null; }
        }

        #endregion
        /// <summary>
        /// Shows the properties of a selected cluster.
        /// </summary>
        public override void ShowProperties()
        {
            Cluster cluster = (Cluster)this.Model;
            FrameCreationParameters creationParameters = new FrameCreationParameters(this.Frame.System, "Project", "ClusterProperties", typeof(ClusterPropertiesFrameContent), cluster.Key, delegate { return new ClusterPropertiesFrameContent(this); })
            {
            };

            // The cast assumes the direct parent is a ProjectViewModel; any other parent makes
            // this line throw.
            IViewFrame searchResultsFrame = (this.Parent as ProjectViewModel).GetInnerWorkSpace().FirstOrDefaultWorkArea.OpenFrame(creationParameters);

            searchResultsFrame.LockForViewing(cluster, "editing cluster properties");
            // The title combines the cluster name and the name of its parent project.
            searchResultsFrame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectWorkArea.Resources.ProjectTextResources.PropertiesTitleWithProjectName, this.Identifier, cluster.Parent.Identifier);
            searchResultsFrame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", cluster.Parent.Identifier + "." + cluster.Identifier, "Properties");
            searchResultsFrame.IconResourceKey = "EditProperties";
            searchResultsFrame.LoadData();
        }

        /// <summary>
        /// Indicates whether the cluster can be deleted.
        /// </summary>
        /// <returns>
        /// A Boolean providing the status of the cluster deletion.
        /// </returns>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData { CanDelete = true, IsVisible = true };
        }

        #region IGeneratable implementation

        /// <summary>
        /// Generates the device code.
        /// </summary>
        /// <param name="innerCommand">The completion command.</param>
        /// <returns>Result of the Operation.</returns>
        public virtual Result Generate(UserCommand innerCommand)
        {
            // The action name is set before Execute so that ErrorMessageCaption reports "Generate"
            // if the command fails.
            this.ActionName = ProjectWorkArea.Resources.ProjectTextResources.Generate;
            return this.Execute(innerCommand);
        }
        #endregion

        /// <summary>
        /// Method to check if entity is locked 
        /// </summary>
        /// <returns>true- if locked ,else false</returns>
        public override bool EntityLocked()
        {
            bool isLock = false;
            // Any model that is not a Cluster is reported as unlocked.
            var cluster = this.Model as Cluster;
            if (cluster != null)
            {
                isLock = cluster.ShowLock;
            }
            return isLock;
        }

        #region ICommandExecution implementation

        /// <summary>
        /// Returns the error message caption to be shown if something wrong happened
        /// during execution of a query.
        /// </summary>
        /// <returns>A <see cref="System.String"/> value indicating the caption of the error message.</returns>
        protected override string ErrorMessageCaption()
        {
            // For example, a cluster named C1 running Generate gets the caption "C1: Generate".
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", this.Identifier, this.ActionName);
        }

        #endregion

        /// <summary>
        /// Gets the display type name which is showned in the tool tips.
        /// </summary>
        public override string DisplayTypeName
        {
            get { return VjcTextResources.Cluster; }
        }

        /// <summary>
        ///  Gets if cluster need to be identified for Auto assign facet
        /// </summary>
        public bool AutoAssignFacets
        {
            get
            {
                // The value is read from the parent project each time; this throws if the model is
                // not a Cluster or has no parent.
                return (this.Model as Cluster).Parent.AutoAssignFacets;
            }
        }

        /// <summary>
        /// Returns true if this instance can handle the specified item and context.
        /// </summary>
        /// <param name="item">The item model associated with the object that is invoking contextual help.</param>
        /// <param name="invokeContext">The context in which contextual help was invoked.</param>
        /// <returns>true or false</returns>
        /// <remarks>
        /// This method is invoked prior to GetHelpContext. If false is returned, GetHelpContext will NOT be invoked on this instance
        /// at which time Launching event on AdxsContextualHelpMenu will be extracted until another instance of ICondextualHelpProvider returns true.
        /// </remarks>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.HelpItem == null;
        }

        /// <summary>
        /// Gets the help context for help invocation by this instance for the specified item and context.
        /// </summary>
        /// <param name="item">The item model associated with the object that is invoking contextual help.</param>
        /// <param name="invokeContext">The context in which contextual help was invoked.</param>
        /// <returns>help context</returns>
        /// <remarks>
        /// This methid is invoked only when CanHandle returns true.
        /// </remarks>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A different help topic is returned while the cluster's properties are being shown.
            if (!this.IsShowingProperties)
            {
                return new HelpContext("PE.ClusterEntity", false, "");
            }

            return new HelpContext("PE.ClusterProperty", false, "");
        }
    }
}
