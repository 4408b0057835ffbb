/*
 * Drives the assignment editor frame for one project. It builds an instance tree pane and a
 * containers grid pane over the same project information, keeps the title, tooltip and title bar
 * in step with the project identifier, and adds graphic-design extensions. NavigateToInstance
 * relies on the instance pane that LoadDataContext creates. If that pane's tree root does not
 * exist yet, selection waits for the TreeRootCreated event. The constructor subscribes to the
 * project's PropertyChanged and cleanup removes that subscription, so the project no longer
 * references a closed editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    public class AssignmentEditorViewModel : BaseEditorViewModel, IContextualHelpProvider
    {
        private InstancePaneViewModel instancePanelViewModel;
        private ContainersPaneViewModel containerPaneViewModel;
        private readonly IProjectInformation projectInformation;
        private bool filterChanged;
        private Instance instance;
        private ProjectViewModel parentViewModel;

        /// <summary>
        /// Gets the instance pane view model.
        /// </summary>
        public InstancePaneViewModel InstancePanelViewModel
        {
            get
            {
                return instancePanelViewModel;
            }

            private set
            {
                if (instancePanelViewModel != value)
                {
                    instancePanelViewModel = value;
                    RaiseViewModelPropertyChanged(() => InstancePanelViewModel);
                }
            }
        }

        /// <summary>
        /// Gets the containers pane view model.
        /// </summary>
        public ContainersPaneViewModel ContainerPaneViewModel
        {
            get
            {
                return containerPaneViewModel;
            }

            private set
            {
                if (containerPaneViewModel != value)
                {
                    containerPaneViewModel = value;
                    RaiseViewModelPropertyChanged(() => ContainerPaneViewModel);
                }
            }
        }

        public IProjectInformation ProjectInformation
        {
            get
            {
                return projectInformation;
            }
        }
        
        public ProjectViewModel ParentViewModel
        {
            get
            {
                return parentViewModel;
            }
        }

        /// <summary>
        /// The list reference is handed to the containers pane during LoadDataContext. Assigning a
        /// new list after that call does not reach the pane, though changes made to the same list
        /// object do.
        /// </summary>
        public List<string> FiltersList { get; set; }

        [RaisePropertyChanged]
        public bool FilterChanged
        {
            get
            {
                return filterChanged;
            }
            set
            {
                if (filterChanged != value)
                {
                    filterChanged = value;
                    // The notification uses a string literal, so renaming the property also
                    // requires changing that literal.
                    RaiseViewModelPropertyChanged("FilterChanged");
                }
            }
        }

        public AssignmentEditorViewModel(IProjectInformation projectInformation, ProjectViewModel viewModel)
        {
            this.projectInformation = projectInformation;
            // The initial bar text holds only the project identifier. ConstructDomainIdentifier
            // later prefixes the entity identifier when one is set.
            this.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", projectInformation.Project.Identifier, ProjectTextResources.AssignmentEditor);
            // While subscribed, the project holds a reference to this editor until
            // CleanUpmanagedResources unsubscribes.
            this.projectInformation.Project.PropertyChanged += OnContainerPropertiesChanged;
            parentViewModel = viewModel;
        }

        void OnContainerPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only identifier changes affect the titles, and other project properties are ignored.
            if (e.PropertyName == "Identifier")
            {
                this.UpdateTitleBarText();
            }
        }

        public override IEnumerable<IClientExtension> Extensions()
        {
            var extensions = new List<IClientExtension>();
            
            extensions.AddRange(base.Extensions());

            // Appends, after the base extensions, host extensions whose stage is one of three
            // named stages and whose frame content type is GraphicDesign.
            IEnumerable<IClientExtension> designExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
                e =>
                (e.Stage == "Templatization" || e.Stage == "Instantiation"
                 || e.Stage == "Projects") && e.FrameContentType == typeof(GraphicDesign));
            extensions.AddRange(designExtensions);
            return extensions;
        }

        public override void LoadDataContext()
        {
            this.SetFrameContentRoot(this.projectInformation.Project);
            SetFrameEntity(CommonHelper.FindSystem(Owner));
            // The instance tree shows its root node and is loaded from the application root query
            // under the assignment editor context.
            this.InstancePanelViewModel = new InstancePaneViewModel(Owner, this.projectInformation) { ShowRoot = true };
            this.InstancePanelViewModel.LoadData<Application.ApplicationRoot>(new GetApplicationRoot(), "AssignmentEditor");

            // The view model factory builds the containers pane from the project model and a grid
            // UI context. The cast expects that factory to return a ContainersPaneViewModel.
            this.ContainerPaneViewModel = (ContainersPaneViewModel)ViewModelFactory.CreateViewModel(
                this.projectInformation.Project,
                Owner,
                new ContainerGridContext
                {
                    UIContext = "AssignmentContainersGrid"
                }, null);

            this.ContainerPaneViewModel.FiltersList = this.FiltersList;
            this.ContainerPaneViewModel.ProjectInformation = this.projectInformation;
            this.SetFrameContentRoot(this.projectInformation.Project);
            LoadDataContextFinished();
            // Frames are re-enabled and the parent project frame is marked closable only at
            // ContextIdle priority. This means the dispatcher first finishes its higher-priority
            // work queued during the load.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    CloseFrameHandler.EnableFrames(this.Owner, true, true);
                    this.parentViewModel.Frame.IsClosable = true;
                }));
            UpdateTitleBarText();
        }

        public string IconBrushKey
        {
            get
            {
                return this.projectInformation.IconBrushKey;
            }
        }

        public override void InitializeComponents()
        {
            base.InitializeComponents();
            CreateTitleText();
        }

        private void CreateTitleText()
        {
            // The title is the Assignment resource text followed directly by the identifier in
            // parentheses; for project P1 it reads text(P1).
            Title = string.Format(CultureInfo.CurrentCulture, "{0}({1})", ProjectTextResources.Assignment, 
                this.projectInformation.Project.Identifier);
            // The tooltip is only set when an owner frame exists.
            if (Owner != null)
            {
                Owner.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", this.projectInformation.Project.Identifier, 
                    ProjectTextResources.AssignmentEditor);
            }
        }

        protected override void CleanUpmanagedResources()
        {
            // The null-conditional call covers a containers pane that was never created.
            this.ContainerPaneViewModel?.Dispose();
            InstancePanelViewModel.Dispose();
            FrameClosing = true;
            // The handler is removed only while a project is still present.
            if (this.projectInformation.Project != null)
            {
                this.projectInformation.Project.PropertyChanged -= OnContainerPropertiesChanged;
            }
            base.CleanUpmanagedResources();
        }

        public void NavigateToInstance(Instance appInstance)
        {
            // The target is kept in a field for the deferred handler. A later call made before the
            // tree exists replaces it, so the most recent instance is the one selected.
            this.instance = appInstance;
            if(this.InstancePanelViewModel.TreeRoot == null)
            {
                this.InstancePanelViewModel.TreeRootCreated += TreeRootCreated;
            }
            else
            {
                this.InstancePanelViewModel.SelectInstance(appInstance);
            }
        }

        void TreeRootCreated(object sender, EventArgs e)
        {
            // Selection is queued at Loaded priority to run after the root's creation has been
            // processed. The handler then removes itself, so it acts only once.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                this.InstancePanelViewModel.SelectInstance(instance);
            }));
            this.InstancePanelViewModel.TreeRootCreated -= TreeRootCreated;
        }

        private void ConstructDomainIdentifier()
        {
            // Entity E and project P give "E : <Project text> 'P' <AssignmentEditor text>".
            // Without an entity identifier the bar falls back to "P: <AssignmentEditor text>".
            if (!string.IsNullOrEmpty(this.EntityIdentifier))
            {
                this.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}",
                    this.EntityIdentifier, ProjectTextResources.Project, this.ProjectInformation.Project.Identifier,
                    ProjectTextResources.AssignmentEditor);
            }
            else
            {
                this.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}",
                    this.projectInformation.Project.Identifier, ProjectTextResources.AssignmentEditor);
            }
        }

        protected override void UpdateTitleBarText()
        {
            // Both the bar text and the title are rebuilt from the current identifiers. The
            // identifier-change handler goes through this path.
            ConstructDomainIdentifier();
            CreateTitleText();
        }
        
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same editor-level help context is returned whatever the item or invocation, and
            // CanHandle accepts every request.
            return new HelpContext("PE.AssignmentEditor", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
