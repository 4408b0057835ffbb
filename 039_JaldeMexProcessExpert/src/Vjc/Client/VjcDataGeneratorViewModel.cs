/*
 * Builds project-explorer tree nodes for events, I/O servers with their boards and devices, pages
 * and containers, plus a settings model for page styles. The node classes follow one pattern: set
 * icon and brush resource keys, report a fixed or settable Identifier, answer contextual help and
 * a no-progress state, and open detail frames. Opening a frame walks up the Parent chain to the
 * project view model, opens the frame in its inner workspace, locks an ancestor model for viewing,
 * sets the title, tooltip and icon, and calls LoadData last. IoServerViewModel creates its own
 * BoardsViewModel and IoDevicesViewModel children and disposes them on cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FW = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using FE = JaldeMex.ProcessExpert.FoundationEssentials;
using UIF = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using Proj = JaldeMex.ProcessExpert.Project;
using PA = JaldeMex.ProcessExpert.ProjectWorkArea;
using SVC = JaldeMex.ProcessExpert.Vjc.Client;
using PJT = JaldeMex.ProcessExpert.Vjc.Project;
using INS = JaldeMex.ProcessExpert.InstantiationWorkArea;
using ENT = JaldeMex.ProcessExpert.Data;
using ADAP = JaldeMex.ProcessExpert.Vjc.Adapter;
using DOM = JaldeMex.ProcessExpert.Data;
using EXP = JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using ProgressStatus = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Core.Injection;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Windows;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.Vjc.Client.Rendering;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Contract.Framework;
using JaldeMex.ProcessExpert.Vjc.Project;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Vjc.Project.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MVVM;
using JaldeMex.ProcessExpert.ProjectWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Client.Common;
using JaldeMex.ProcessExpert.Vjc.Project.ClusterArchitecture;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Explorer node over a VjcRecordContainer whose Identifier is assigned from outside and then
    /// used as container type, help selector, frame key suffix and title text.
    /// </summary>
    public class EventsViewModel : ContainerExplorerViewModel, IContainerInformation, IContextualHelpProvider, ProgressStatus.IProgressStateProvider
    {
        /// <summary>
        /// Has no default value, so GetContainerType, GetHelpContext and OpenEventsFrame read
        /// whatever was last assigned, possibly null.
        /// </summary>
        public override string Identifier { get; set; }

        /// <summary>
        /// The parent must be a ViewModelBase or the cast throws; if its Model is not a
        /// ProjectItem, the base receives null through the as-cast.
        /// </summary>
        public EventsViewModel(Vjc.Project.VjcRecordContainer model, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(model, ((ViewModelBase)parent).Model as Proj.ProjectItem, parent, viewFrame)
        {
            IconResourceKey = "Vjc_Tags";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            BackgroundBrushKey = "ContainerGray";
        }

        /// <summary>
        /// Returns Identifier itself, so a node named "ServerEvents" reports that string as its
        /// container type.
        /// </summary>
        public string GetContainerType => Identifier;

        /// <summary>
        /// The four members from here on satisfy IProgressStateProvider with constants: never
        /// locked, no icon, hidden, no tooltip.
        /// </summary>
        public bool IsBaseEntityLocked => false;

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        /// <summary>
        /// Containers of this kind cannot be reordered.
        /// </summary>
        public bool AllowContainerReorder()
        {
            return false;
        }

        /// <summary>
        /// Expects the parent to be a ClusterViewModel whose parent is a VjcProjectViewModel; with
        /// any other chain the as-casts yield null and the next member access throws.
        /// </summary>
        public void OpenEventsFrame()
        {
            ClusterViewModel ClusterViewmodel = this.Parent as ClusterViewModel;
            var projectViewModel = ClusterViewmodel.Parent as VjcProjectViewModel;
            var viewframe = projectViewModel.Frame;
            // The project key is formatted with the invariant culture so the frame key does not
            // depend on user locale.
            string ProjectName = (projectViewModel.Model as VjcProject).Key.ToString(CultureInfo.InvariantCulture);
            // The frame key joins project key and Identifier with no separator, e.g. key 12 and
            // "ClientEvents" give "12ClientEvents", keeping client and server event frames of one
            // project distinct.
            var frameCreationParameters = new FrameCreationParameters(viewframe.System, viewframe.Domain, "ProjectExplorer", typeof(EventContainerDetailsViewModel), string.Format(CultureInfo.InvariantCulture, "{0}{1}", ProjectName, this.Identifier), () =>
            {
                // The factory hands the details view model the cluster model, this node and the
                // cluster's frame rather than this node's frame.
                return new EventContainerDetailsViewModel((Cluster)ClusterViewmodel.Model, this, ClusterViewmodel.Frame);

            })
            {
                IsClosable = true
            };

            var frame = projectViewModel.GetInnerWorkSpace().OpenFrame(frameCreationParameters);
            // The lock is taken on the cluster model, not on the record container this node wraps.
            frame.LockForViewing(ClusterViewmodel.Model, VjcTextResources.EventsLockMessage);
            frame.Content.Title = string.Format(System.Globalization.CultureInfo.CurrentCulture, PA.Resources.ProjectTextResources.PropertiesTitleWithProjectName, Identifier, ((ProjectTreeItemViewModel)projectViewModel).Identifier);
            // With project "P", cluster "C1" and Identifier "ClientEvents" the tooltip reads
            // "'P.C1' ClientEvents".
            frame.TitleToolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture, "'{0}.{1}' {2}", this.Parent.Parent.Identifier, this.Parent.Identifier, this.Identifier);

            frame.IconResourceKey = this.IconResourceKey;
            // Called after title, tooltip and icon are set.
            frame.LoadData();
        }


        /// <summary>
        /// Only answers requests that carry no specific help item.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {

            return item.HelpItem == null;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Two known identifiers get their own topics; anything else, including null, which a
            // string switch sends to default, gets the general properties topic.
            switch (Identifier)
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


    /// <summary>
    /// Transient node listing the devices of one I/O server; its IoDevices model carries the server
    /// key as TargetKey.
    /// </summary>
    public class IoDevicesViewModel : TransientItemViewModel, IContextualHelpProvider, ProgressStatus.IProgressStateProvider
    {
        /// <summary>
        /// The server model, taken from the parent node, whose NormalIoDevices collection this node
        /// listens to.
        /// </summary>
        private readonly Vjc.Project.IoServer _server;
        private readonly IoDevices ioDevices;
        public override string Identifier
        {
            get
            {
                return "IODevices";
            }
        }

        public bool IsBaseEntityLocked => false;

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;
        public IoDevicesViewModel(IoDevices model, ITreeListViewItemViewModel parent, IViewFrame frame) : base(model, parent, frame)
        {
            ioDevices = model;
            IconResourceKey = "Vjc_IODevice";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";
            // The parent must implement IViewModel with an IoServer model, otherwise the cast
            // throws; the handler attached next is detached in CleanUpmanagedResources.
            this._server = (IoServer)((IViewModel)parent).Model;
            ((System.Collections.Specialized.INotifyCollectionChanged)this._server.NormalIoDevices).CollectionChanged += IoDevicesCollectionChanged;           
        }

        /// <summary>
        /// Detaching here drops the reference the server's collection holds to this node through
        /// its handler.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            ((System.Collections.Specialized.INotifyCollectionChanged)this._server.NormalIoDevices).CollectionChanged -= IoDevicesCollectionChanged;
        }

        private void IoDevicesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        

        private void InitializeContainerWorkSpace()
        {
        }

        /// <summary>
        /// Climbs four levels, IoServerViewModel, ServicesViewModel, ClusterViewModel,
        /// VjcProjectViewModel, each by as-cast, so the node must sit in exactly that chain.
        /// </summary>
        public void OpenIoDevicesFrame()
        {
            IoServerViewModel ioServerViewModel = this.Parent as IoServerViewModel;
            VjcProjectViewModel supervisionProjectViewModel = ((ioServerViewModel.Parent as ServicesViewModel).Parent as ClusterViewModel).Parent as VjcProjectViewModel;
            var workspace = supervisionProjectViewModel.GetInnerWorkSpace();
            // Set on the workspace before any frame is opened in it.
            workspace.InitialHeight = 263;
            var targetWorkArea = workspace.FirstOrDefaultWorkArea;
            var frameContentTitle = string.Format(System.Globalization.CultureInfo.CurrentCulture, PA.Resources.ProjectTextResources.PropertiesTitleWithProjectName, Identifier, ((ProjectTreeItemViewModel)supervisionProjectViewModel).Identifier);
            // The frame key is the server key copied into TargetKey by IoServerViewModel, so the
            // device list frame is identified per server.
            var frameCreationParameters = new FrameCreationParameters(this.Frame.System, this.Frame.Domain
                , "ProjectExplorer", typeof(IoDeviceListFrameViewModel), ioDevices.TargetKey, () =>
                {
                    return new IoDeviceListFrameViewModel(this);
                })
            {
                ViewTitle = frameContentTitle
            };
            IViewFrame frame = targetWorkArea.OpenFrame(frameCreationParameters);
            // The server model is locked, not the transient IoDevices object.
            frame.LockForViewing(ioServerViewModel.Model, VjcTextResources.DevicesLockMessage);
            // With project "P", cluster "C1", services "Services" and server "Srv1" the tooltip
            // reads "'P.C1.Services.Srv1' IODevices".
            frame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}.{1}' {2}", this.Parent.Parent.Parent.Parent.Identifier, this.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Identifier + "." + this.Parent.Identifier, Identifier);
            frame.IconResourceKey = this.IconResourceKey;
            frame.LoadData();
        }

        /// <summary>
        /// Unlike the other nodes, it accepts every help request, with or without a help item.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The topic depends on whether the properties view is showing.
            if (!IsShowingProperties)
            {
                return new HelpContext("PE.IoDevices");
            }
            else
            {
                return new HelpContext("PE.IoDevicesProperties");
            }
        }
    }


    /// <summary>
    /// Tree node for an IoServer that supplies its port settings, a properties frame and two fixed
    /// child nodes.
    /// </summary>
    public class IoServerViewModel : ProjectItemViewModel, IContextualHelpProvider, ProgressStatus.IProgressStateProvider
    {
        private readonly Vjc.Project.IoServer ioserver;

        public IoServerViewModel(Vjc.Project.IoServer ioServer, ITreeListViewItemViewModel parent, IViewFrame viewFrame) : base(ioServer, parent, viewFrame)
        {
            ioserver = ioServer;
            IconResourceKey = "Vjc_IOServer";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";

            // Both children get the server key as TargetKey and this node as parent, so
            // IoDevicesViewModel can read this node's Model as its IoServer; Boards is added
            // first.
            var children = new SuspendableObservableCollection<ITreeListViewItemViewModel>();

            children.Add(new BoardsViewModel(new Boards()
            {
                TargetKey = ioServer.Key
            }, this, Frame));

            children.Add(new IoDevicesViewModel(new IoDevices()
            {
                TargetKey = ioServer.Key
            }, this, Frame));

            Children = children;
        }

        /// <summary>
        /// Mirrors the model's ShowLock flag and returns false when the model is not an IoServer.
        /// </summary>
        public override bool EntityLocked()
        {
            bool returnValue = false;

            if (this.Model is IoServer ioSrv)
            {

                returnValue = ioSrv.ShowLock;
            }

            return returnValue;
        }

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        /// <summary>
        /// The getter reads the model directly; the setter issues an update through UpdateProperty
        /// only when the value differs, so assigning the current port does nothing.
        /// </summary>
        public int Port
        {
            get
            {
                return ioserver.Port;
            }
            set
            {
                if (ioserver.Port != value)
                    UpdateProperty(() => Port, CommandInvokingEnvironments.UserInterface, value);
            }
        }

        /// <summary>
        /// Same pattern as Port, for the model's LegacyPort.
        /// </summary>
        public int LegacyPort
        {
            get
            {
                return ioserver.LegacyPort;
            }
            set
            {
                if (ioserver.LegacyPort != value)
                    UpdateProperty(() => LegacyPort, CommandInvokingEnvironments.UserInterface, value);
            }
        }

        public override string DisplayTypeName => VjcTextResources.IOServer;

        /// <summary>
        /// Deletion is allowed for every server, with the confirmation shown.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData() { CanDelete = true, IsVisible = true };
        }

        public override bool CanShowProperties()
        {
            return true;
        }

        /// <summary>
        /// The frame is keyed by the server key and opened in the first work area of the project
        /// reached three parents up: services, cluster, project.
        /// </summary>
        public override void ShowProperties()
        {
            var item = (IoServer)Model;

            var frameCreationParameters = new FrameCreationParameters(Frame.System, "Project", "IOServerProperties", typeof(IoServerPropertiesViewModel), item.Key, () =>
            {
                return new IoServerPropertiesViewModel(this);
            });

            var frame = (Parent.Parent.Parent as ProjectViewModel).GetInnerWorkSpace().FirstOrDefaultWorkArea.OpenFrame(frameCreationParameters);

            frame.LockForViewing(item, "editing properties");
            // The project name in the title comes from the model's grandparent, not from the
            // view-model chain.
            frame.Content.Title = string.Format(System.Globalization.CultureInfo.CurrentCulture, PA.Resources.ProjectTextResources.PropertiesTitleWithProjectName, Identifier, this.ioserver.Parent.Parent.Identifier);
            // With model ancestors named "P" and "C1" and server "Srv1" the tooltip reads
            // "'P.C1.Srv1' Properties".
            frame.TitleToolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture, "'{0}' {1}", this.ioserver.Parent.Parent.Identifier + "."
                                                                                                            + this.ioserver.Parent.Identifier + "."
                                                                                                            + this.ioserver.Identifier

                                                                                                            , "Properties");
            frame.IconResourceKey = "EditProperties";
            frame.LoadData();
        }

        /// <summary>
        /// Each child implementing IDisposable is disposed before the base cleanup runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            foreach (var child in Children.OfType<IDisposable>())
            {
                child.Dispose();
            }
            base.CleanUpmanagedResources();
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.HelpItem == null;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (!IsShowingProperties)
            {
                return new HelpContext("PE.IOServerEntity");
            }
            else
            {
                return new HelpContext("PE.IOEntityProperties");
            }
        }
    }


    /// <summary>
    /// Holds the page styles being edited and, separately, those removed in the Deleted state.
    /// </summary>
    public class VjcPageStyleSettingsViewModel : InteractiveViewModelBase
    {
        private ObservableCollection<PageStyleViewModel> pageStyles;

        [RaisePropertyChanged]
        public ObservableCollection<PageStyleViewModel> PageStyles
        {
            get { return pageStyles; }
            // Change notification is raised only when a different collection instance is assigned.
            set { if (pageStyles != value) { pageStyles = value; RaiseViewModelPropertyChanged("PageStyles"); } }
        }

        /// <summary>
        /// Keeps removed styles marked Deleted after they leave PageStyles.
        /// </summary>
        public List<PageStyleViewModel> DeletedPageStyles { get; private set; }

        public VjcPageStyleSettingsViewModel(IViewFrame frame, Object model) : base(frame)
        {
            PageStyles = new ObservableCollection<PageStyleViewModel>();
            DeletedPageStyles = new List<PageStyleViewModel>();

            // The collection starts empty and is filled when the query continuation runs; a failed
            // result or one of another type leaves it empty.
            Frame.DomainObjectService.ExecuteQuery(new GetPageStyles() { Target = model }).ProceedWith(result =>
            {
                var pageStyleSettings = result as ResultObjectList<PageStyleSettingTransient>;
                if (pageStyleSettings != null && pageStyleSettings.IsSuccess)
                {
                    foreach (var item in pageStyleSettings.Result)
                    {
                        // Loaded styles keep the default state None.
                        CreatePageStyleViewModel(item, frame, item.PageStyleIdentifier, item.IsDefault, item.Description, item.CanDelete);
                    }
                }
            });
        }

        /// <summary>
        /// Returns an empty string when unique and a message otherwise; styles currently being
        /// edited are skipped, and case is ignored, so "Style1" and "STYLE1" count as duplicates.
        /// </summary>
        public string IsIdentifierUnique(string identifier)
        {
            string returnMessage = string.Empty;

            var duplicateNames = PageStyles.Where(x => x.IsEditing == false && x.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));

            if (duplicateNames.Any())
                returnMessage = "Identifier is not unique";

            return returnMessage;
        }

        /// <summary>
        /// The new style is appended to PageStyles, given this object as ParentViewModel, and
        /// returned so the caller can use it further.
        /// </summary>
        public PageStyleViewModel CreatePageStyleViewModel(Object model, IViewFrame frame, string identifier, bool isDefault, string description, bool canDelete, SettingState state = SettingState.None)
        {
            var pageStyleViewModel = new PageStyleViewModel(model, frame)
            {
                Identifier = identifier,
                IsDefault = isDefault,
                Description = description,
                PageStyleState = state,
                ParentViewModel = this
            };

            PageStyles.Add(pageStyleViewModel);
            return pageStyleViewModel;
        }

        /// <summary>
        /// Removal happens only if present; the style is recorded as deleted only in the Deleted
        /// state and only once, so a repeated call adds no duplicate, and styles in other states
        /// are simply dropped.
        /// </summary>
        public void DeletePageStyle(PageStyleViewModel pageStyleViewModel)
        {
            if (PageStyles.Contains(pageStyleViewModel))
            {
                PageStyles.Remove(pageStyleViewModel);
            }

            if (pageStyleViewModel.PageStyleState == SettingState.Deleted && !DeletedPageStyles.Contains(pageStyleViewModel))
            {
                DeletedPageStyles.Add(pageStyleViewModel);
            }
        }
    }

    /// <summary>
    /// Node with the fixed identifier "Pages"; the parent's model must be a VjcProject or the
    /// constructor's cast throws.
    /// </summary>
    public class VjcPagesViewModel : TransientItemViewModel, IContainerInformation, IContextualHelpProvider
    {
        private readonly VjcProject supervisionProject;
        public override string Identifier
        {
            get
            {
                return "Pages";

            }
        }

        public VjcPagesViewModel(Vjc.Project.Pages model, ITreeListViewItemViewModel parent, IViewFrame viewFrame) : base(model, parent, viewFrame)
        {
            supervisionProject = (VjcProject)((IViewModel)Parent).Model;
            IconResourceKey = "Vjc_Pages";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();

        }

        public string GetContainerType => "Pages";

        public bool IsBaseEntityLocked => false;

        public bool AllowContainerReorder()
        {
            return false;
        }
        /// <summary>
        /// Accepts help only when the originating element's DataContext is this node; a source that
        /// is null or not a FrameworkElement gives false.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return (item.OriginalSource as FrameworkElement)?.DataContext == this;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.PageContainerView");
        }
    }

    /// <summary>
    /// Same structure as the pages node, also taking a Pages model, but identified as "Containers"
    /// and reporting a no-progress state.
    /// </summary>
    public class VjcContainersViewModel : TransientItemViewModel, IContainerInformation, IContextualHelpProvider, ProgressStatus.IProgressStateProvider
    {
        private readonly VjcProject supervisionProject;

        public override string Identifier
        {
            get
            {
                return "Containers";
            }
        }

        public VjcContainersViewModel(Vjc.Project.Pages model, ITreeListViewItemViewModel parent, IViewFrame viewFrame) : base(model, parent, viewFrame)
        {
            supervisionProject = (VjcProject)((IViewModel)Parent).Model;
            IconResourceKey = "Vjc_Containers";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
        }

        public string GetContainerType => Identifier;

        public bool IsBaseEntityLocked => false;

        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        public bool AllowContainerReorder()
        {
            return false;
        }
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Same DataContext test as the pages node, so help is answered only for elements bound
            // to this node.
            return (item.OriginalSource as FrameworkElement)?.DataContext == this;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.VjcAssignmentViewerCommands");
        }
    }
}
