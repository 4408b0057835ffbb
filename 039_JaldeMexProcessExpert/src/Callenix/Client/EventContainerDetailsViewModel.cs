/*
 * Shows a cluster's server and client event containers together as one details view with a fixed
 * header brush and icon. The constructor wraps both containers as container view models parented
 * to the given tree item. Cleanup disposes those view models before the base cleanup runs, and the
 * help topic is chosen from the container type.
 */
using System;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;


namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class EventContainerDetailsViewModel : ContainerDetailsViewModel
    {
        private string frameTitle;
        private Geometry frameTitleIcon;

        public EventContainerDetailsViewModel(Project.Cluster cluster, ProjectTreeItemViewModel parent, IViewFrame frame) : base(frame)
        {
            // Both values are resource keys that the base view resolves into the header brush and
            // the icon.
            this.HeaderBrushKey = "BR_SE_Honeysuckle_orange";
            this.IconResourceKey = "Vjc_Tags";
            // The cluster's server and client events are its event containers.
            this.Containers = new Project.VjcRecordContainer[] { cluster.ServerEvents, cluster.ClientEvents }.AsViewModelCollection<Project.VjcRecordContainer, ExplorerContainerViewModelBase>((IViewModel)parent);
        }

        [RaisePropertyChanged]
        public string FrameTitle
        {
            get { return frameTitle; }
            set
            {
                // The change notification is raised only when the value actually differs.
                if (frameTitle != value)
                {
                    frameTitle = value;
                    RaiseViewModelPropertyChanged("FrameTitle");
                }
            }
        }

        [RaisePropertyChanged]
        public Geometry FrameTitleIcon
        {
            get { return frameTitleIcon; }
            set
            {
                if (frameTitleIcon != value)
                {
                    frameTitleIcon = value;
                    RaiseViewModelPropertyChanged("FrameTitleIcon");
                }
            }
        }

        public override void LoadDataContext()
        {
            // The base load runs first, so the finished signal is sent only after the base data
            // context is in place.
            base.LoadDataContext();
            LoadDataContextFinished();
        }

        protected override void CleanUpmanagedResources()
        {
            // The foreach casts every element to IDisposable, so every item in Containers must be
            // disposable.
            foreach (IDisposable disposableItem in Containers)
            {
                // Null entries in the collection are skipped.
                if (disposableItem != null)
                {
                    disposableItem.Dispose();
                }
            }

            // The container view models are disposed first, and only then does the base class
            // release its own resources.
            base.CleanUpmanagedResources();
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Any other value, including null, falls through to the general supervision-entity
            // topic.
            switch (ContainerType)
            {
                case "ClientEvents":
                    return new HelpContext("PE.ClientEvent");
                case "ServerEvents":
                    return new HelpContext("PE.ServerEvent");
                default:
                    return new HelpContext("PE.SupervisionEntityProperties");
            }
        }
    }
}
