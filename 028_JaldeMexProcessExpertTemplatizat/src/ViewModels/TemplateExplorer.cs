using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.BaseLib.Library;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Templatization.TemplatizationGraph.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Global Template Explorer
    /// </summary>
    public class TemplateExplorer : BaseExplorerViewModel, IContextualizedFrameContent, IContextualHelpProvider
    {
        /// <summary>
        /// Aggregate
        /// </summary>
        private Entity aggregate;

        /// <summary>
        /// Argument.
        /// </summary>
        private Reference argument;

        /// <summary>
        /// Root.
        /// </summary>
        private Root root;

        /// <summary>
        /// Is searching
        /// </summary>
        private bool isSearching;

        /// <summary>
        /// The aggregate view model.
        /// </summary>
        private GraphGroup aggregateViewModel;

        /// <summary>
        /// The Tool service container
        /// </summary>
        private ExplorerTools toolsContainer;

        /// <summary>
        /// Is the Global Template Explorer startup completed
        /// </summary>
        private bool isStartupComplete;

        /// <summary>
        /// Flag that indicates whether drag and drop is allowed.
        /// </summary>
        private bool allowDragDrop;

        /// <summary>
        /// The search tool
        /// </summary>
        private SearchViewModel searchTool;

        /// <summary>
        /// Folder per row
        /// </summary>
        private Dictionary<Type, int> folderPerRow;

        /// <summary>
        /// Gets or sets the Aggregate
        /// </summary>
        public Entity Aggregate
        {
            get
            {
                return this.aggregate;
            }

            protected set
            {
                this.aggregate = value;

                this.RaiseViewModelPropertyChanged("Aggregate");
            }
        }

        /// <summary>
        /// Gets the Root
        /// </summary>
        public Root Root
        {
            get
            {
                return this.root;
            }
        }

        /// <summary>
        /// Gets or sets the AggregateViewModel
        /// </summary>
        [RaisePropertyChanged]
        public GraphGroup AggregateViewModel
        {
            get
            {
                return this.aggregateViewModel;
            }

            protected set
            {
                if (!ReferenceEquals(this.aggregateViewModel, value))
                {
                    this.aggregateViewModel = value;
                    this.RaiseViewModelPropertyChanged("AggregateViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the Commands
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                return this.Owner.DomainObjectService.GetCommandTriggersCommands(
                    this.Aggregate, 
                    this, 
                    null, 
                    CommandTriggers.Toolbar, 
                    true);
            }
        }

        /// <summary>
        /// Gets the menu commands.
        /// </summary>
        /// <value>
        /// The menu commands.
        /// </value>
        public IEnumerable<ICommand> MenuCommands
        {
            get
            {
                return this.Owner.DomainObjectService.GetCommandTriggersCommands(
                    this.Aggregate, 
                    this, 
                    null, 
                    CommandTriggers.Menu, 
                    true,
                    "Tws.$MainMenu");
            }
        }

        /// <summary>
        /// Gets or sets ToolsContainer
        /// </summary>
        [RaisePropertyChanged]
        public ExplorerTools ToolsContainer
        {
            get
            {
                return this.toolsContainer;
            }

            private set
            {
                if (!ReferenceEquals(this.toolsContainer, value))
                {
                    this.toolsContainer = value;
                    this.RaiseViewModelPropertyChanged("ToolsContainer");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsStartupComplete
        /// </summary>
        [RaisePropertyChanged]
        public bool IsStartupComplete
        {
            get
            {
                return this.isStartupComplete;
            }

            set
            {
                if (this.isStartupComplete != value)
                {
                    this.isStartupComplete = value;
                    this.RaiseViewModelPropertyChanged("IsStartupComplete");
                }
            }
        }

        /// <summary>
        /// Gets the ExplorerContext
        /// </summary>
        public TemplateExplorerContext ExplorerContext
        {
            get
            {
                return (TemplateExplorerContext)base.Owner.ContextInfo;
            }
        }

        /// <summary>
        /// Gets the Context
        /// </summary>
        public TemplatizationContext Context
        {
            get
            {
                return (TemplatizationContext)base.Owner.ContextInfo;
            }
        }

        /// <summary>
        /// Gets the logical parent of this ViewModel.
        /// </summary>
        /// <returns>Always null.</returns>
        public static object LogicParent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether AllowDragDrop
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowDragDrop
        {
            get
            {
                return this.allowDragDrop;
            }

            set
            {
                if (this.allowDragDrop != value)
                {
                    this.allowDragDrop = value;
                    this.RaiseViewModelPropertyChanged("AllowDragDrop");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsSearching
        /// </summary>
        public bool IsSearching
        {
            get
            {
                return this.isSearching;
            }

            set
            {
                this.isSearching = value;
                this.RaiseViewModelPropertyChanged("IsSearching");
            }
        }

        /// <summary>
        /// Gets the model
        /// </summary>
        public object Model
        {
            get
            {
                return this.Aggregate;
            }
        }

        /// <summary>
        /// Gets the Frame
        /// </summary>
        public IViewFrame Frame
        {
            get
            {
                return this.Owner;
            }
        }

        /// <summary>
        /// Gets or sets the SearchTool
        /// </summary>
        [RaisePropertyChanged]
        public SearchViewModel SearchTool
        {
            get
            {
                return this.searchTool;
            }

            set
            {
                if (!ReferenceEquals(this.searchTool, value))
                {
                    this.searchTool = value;
                    this.RaiseViewModelPropertyChanged("SearchTool");
                }
            }
        }

        /// <summary>
        /// Gets or sets the FolderPerRow
        /// </summary>
        [RaisePropertyChanged]
        public Dictionary<Type, int> FolderPerRow
        {
            get
            {
                return this.folderPerRow;
            }

            set
            {
                if (!ReferenceEquals(this.folderPerRow, value))
                {
                    this.folderPerRow = value;
                    this.RaiseViewModelPropertyChanged("FolderPerRow");
                }
            }
        }

        /// <summary>
        /// Gets or sets the WizardFrameId.
        /// </summary>
        public Guid WizardFrameId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateExplorer" /> class
        /// </summary>
        /// <param name="sender">The original model of this view model.</param>
        /// <param name="argument">The default argument for this view.</param>
        public TemplateExplorer(Group sender, Reference argument)
            : base(sender)
        {
            // A null group marks the global explorer; it registers itself as the shared explorer
            // instance, and CleanUpmanagedResources unregisters it only if it is still the
            // registered one.
            if (sender == null)
            {
                TemplatizationContext.SetGlobalExplorer(this);
            }

            this.argument = argument;
            this.aggregate = sender;

            this.LoadingIndicatorInformation = string.Format(CultureInfo.CurrentCulture, Strings.LoadingMessage, TextResources.LabelTemplateExplorer);
            this.UpdateTitle();
            this.AllowDragDrop = true;

            // Subscribing here makes Notify receive template-creation notifications for the
            // lifetime of the explorer.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<TemplateCreationNotification>(this); 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateExplorer" /> class
        /// </summary>
        /// <param name="argument">The default argument for this view.</param>
        public TemplateExplorer(Reference argument)
            : this(null, argument)
        {
        }

        /// <summary>
        /// Loads the core data context associated with the ViewModel.
        /// </summary>
        public sealed override void LoadDataContext()
        {
            // MinifyInitialize always runs first so the search tool exists and the Activated
            // handler is attached before any root data arrives; UpdateTitle only sets the search
            // placeholder text once SearchTool is non-null.
            this.MinifyInitialize();
            // HandlerInitialize always returns true, so Initialize is never called here; it runs
            // later from GotRoot once the root has been fetched, which keeps Aggregate from being
            // used before it is set.
            if (!this.HandlerInitialize())
            {
                this.Initialize();
            }
        }

        /// <summary>
        /// Minify initialize
        /// </summary>
        protected void MinifyInitialize()
        {
            this.SearchTool = new SearchTemplateExplorerViewModel(this.Frame);
            this.Owner.Activated += Activated;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected void Initialize()
        {
            this.UpdateTitle();

            // Registry runs on a thread-pool thread because it performs synchronous context
            // initialization and a blocking query; any UI-bound work must go back through the
            // dispatcher, as StartupComplete does.
            ThreadPool.QueueUserWorkItem(this.Registry);
        }

        /// <summary>
        /// Initialize the components.
        /// </summary>
        public override void InitializeComponents()
        {
            base.InitializeComponents();
            base.InputCommand = new ExplorerInputCommand(this.Owner, null, this, null);
        }

        /// <summary>
        /// Handlers the initialize.
        /// </summary>
        /// <returns>
        /// true, if it is a handler, false, otherwise.
        /// </returns>
        protected bool HandlerInitialize()
        {
            // The root is requested asynchronously and GotRoot is the callback; the explorer stays
            // in its loading state until that callback queues the background Registry work.
            this.Context.Execute(new GetOrCreateRoot(), this.GotRoot);
            return true;
        }

        /// <summary>
        /// Registry.
        /// </summary>
        /// <param name="e">Event args</param>
        private void Registry(object e)
        {
            // Context initialization must precede building the view model and the supported-types
            // query, which both rely on the context being ready.
            this.Context.Initialize();

            this.SetFrameContentRoot(this.Aggregate);

            // The factory result is cast to GraphGroup; if the factory returns another view model
            // type for this aggregate, the cast throws on the worker thread.
            this.AggregateViewModel = (GraphGroup)this.GenerateAggregateViewMode();
            this.AggregateViewModel.Initialize();

            // Aggregate must be non-null here; it is set either by the constructor or by GotRoot
            // before Initialize is called.
            this.Aggregate.PropertyChanged += this.AggregatePropertyChanged;

            // The supported-types list is fetched synchronously against FrameContentRoot, which
            // SetFrameContentRoot assigned just above, so the two lines must stay in this order.
            this.Context.SupportedObjects = this.Context.SyncQuery<List<string>>(new GetSupportedTypes { Target = this.FrameContentRoot });
            this.UpdateTitle();

            this.InitializeToolContainer();
            // Tools receive OnEditorStartup here, during startup; tools opened later get it from
            // OpenTool only once IsStartupComplete is true, so each tool is started once in either
            // path.
            this.UpdateToolsOnStartup();

            // Invoke (not BeginInvoke) blocks the worker until StartupComplete has run on the UI
            // thread, so startup finishes before Registry returns.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new Action(this.StartupComplete));
        }


        #region Context Menu Commands

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>Return the selected commands.</returns>
        public IEnumerable<ICommand> GetCommands(IViewModel sender)
        {
            IEnumerable<ICommand> commands = null;

            // With exactly one selection the sender's own commands are offered; otherwise the
            // other selected view models are passed as additional targets, the sender excluded.
            if (this.SelectedItems.Count == 1)
            {
                commands = this.Owner.DomainObjectService.GetContextMenuCommands(sender.Model, sender, null, true);
            }
            else
            {
                var objects =
                    ObservableViewModelBase.SelectedModelToViewModelMap(this.SelectedItems.OfType<IViewModel>().Where(s => !s.Equals(sender)));

                commands = this.Owner.DomainObjectService.GetContextMenuCommandsForSelection(
                    sender.Model,
                    sender,
                    objects,
                    null);
            }

            return commands;
        }

        #endregion

        /// <summary>
        /// Creates a new shared context for this.
        /// </summary>
        /// <returns>
        /// A reference to the new <see cref="IContentContext"/> used by this content.
        /// </returns>
        protected override IContentContext OverrideContext()
        {
            return new TemplateExplorerContext(this.Owner);
        }

        /// <summary>
        /// Mark startup as complete
        /// </summary>
        private void StartupComplete()
        {
            this.IsStartupComplete = true;
            this.LoadDataContextFinished();

            // The aggregate view model is added to ItemsSource only after the loading state ends,
            // on the UI thread, because the bound collection must not be changed from the worker.
            this.ItemsSource.Add(this.AggregateViewModel);

            this.ArgumentHandle();

            // Frames are re-enabled at ContextIdle priority so this runs after pending layout and
            // render work from the newly added tree.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => { CloseFrameHandler.EnableFrames(this.Frame, true, true); }));
        }

        /// <summary>
        /// Handles the search of a reference if it was asked
        /// at the moment of the creation of the explorer
        /// </summary>
        private void ArgumentHandle()
        {
            if (this.argument == null)
            {
                // Without a reference to reveal, the graph simply takes focus once the dispatcher
                // reaches background priority.
                DispatchHelper.DispatcherQueueBackground(() => 
                {
                    this.GraphBinder.Focus();
                });

                return;
            }

            this.Context.Search(this.argument);

            // The argument is cleared after its single use so a later call does nothing more than
            // focus the graph.
            this.argument = null;
        }

        /// <summary>
        /// Updates the corresponding properties if the Identifier has changed.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Details of the event arguments.</param>
        private void AggregatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == this.Aggregate && e.PropertyName == "Identifier")
            {
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Root.
        /// </summary>
        /// <param name="invocation">Invocation</param>
        /// <param name="args">Arguments</param>
        private void GotRoot(CommandInvocation invocation, object[] args)
        {
            var result = invocation.Result as ResultObject<Root>;

            // A missing or mistyped result, or a callback arriving after startup has already
            // completed, is ignored so that a repeated root reply cannot start a second
            // initialization.
            if (result == null || this.IsStartupComplete) return;

            this.root = result.Result;
            // This subscription is removed in CleanUpmanagedResources; the root field must stay
            // set for that removal to find the same UserSettings instance.
            this.root.UserSettings.PropertyChanged += this.SettingsPropertyChanged;

            this.UpdateFolderPerRow(this.root.UserSettings.FolderPerRow);

            // An explorer opened on a specific group keeps that group as its aggregate; only the
            // global explorer, constructed with a null group, falls back to the root.
            if (this.aggregate == null)
            {
                this.Aggregate = result.Result;
            }

            this.Initialize();
        }

        /// <summary>
        /// Generates the root view mode.
        /// </summary>
        /// <returns>Returns the view model of the periodic entity.</returns>
        protected ViewModelBase GenerateAggregateViewMode()
        {
            return (ViewModelBase)this.ViewModelFactory.CreateViewModel(this.Aggregate, this.Owner, new PackageContext(this.ExplorerContext, this), new ViewModelExtraConstructionStateInfo { Owner = null });
        }

        /// <summary>
        /// Gets the tools instance.
        /// </summary>
        /// <returns>The instance of Tools.</returns>
        public Tools GetToolsInstance()
        {
            return this.ToolsContainer;
        }

        /// <summary>
        /// Selects or opens the specified tool.
        /// </summary>
        /// <param name="tool">The tool to be selected or opened.</param>
        public void SelectOrOpenTool(IGraphicalTool tool)
        {
            if (tool == null)
            {
                return;
            }

            // Tools already registered are selected; unknown tools are registered and opened.
            if (this.ToolsContainer.Collection.Contains(tool))
            {
                this.SelectTool(tool);
            }
            else
            {
                this.OpenTool(tool);
            }
        }

        /// <summary>
        /// Initializes the tool container.
        /// </summary>
        private void InitializeToolContainer()
        {
            var tools = new ExplorerTools(this.Context);
            foreach (var tool in this.GetInitialTools())
            {
                tools.RegisterTool(tool);
            }

            this.ToolsContainer = tools;
        }

        /// <summary>
        /// Gets the initial tools.
        /// </summary>
        /// <returns>
        /// The initial tools.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024", Justification = "Cannot convert to a property.")]
        protected IEnumerable<IGraphicalTool> GetInitialTools()
        {
            return new IGraphicalTool[] { new ToolboxViewModel(this.Owner) { IsPinned = true } };
        }

        /// <summary>
        /// Selects the specified tool.
        /// </summary>
        /// <param name="tool">The tool to be selected.</param>
        public void SelectTool(IGraphicalTool tool)
        {
            if (tool == null)
            {
                return;
            }

            // Selecting a tool not in the container does nothing.
            if (this.ToolsContainer.Collection.Contains(tool))
            {
                tool.IsToolSelected = true;
            }
        }

        /// <summary>
        /// Opens the specified tool.
        /// </summary>
        /// <param name="tool">The tool to be opened.</param>
        public void OpenTool(IGraphicalTool tool)
        {
            if (tool == null)
            {
                return;
            }

            this.ToolsContainer.RegisterTool(tool);

            if (this.IsStartupComplete)
            {
                tool.OnEditorStartup();
            }
        }

        /// <summary>
        /// Updates the tools on startup.
        /// </summary>
        protected void UpdateToolsOnStartup()
        {
            foreach (IGraphicalTool tool in this.ToolsContainer.Collection)
            {
                tool.OnEditorStartup();
            }
        }

        /// <summary>
        /// Determines whether this instance can drag the specified drag drop information.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>
        /// The drag status.
        /// </returns>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus status = null;
            // Dragging the explorer itself is refused and any drag in progress is cancelled; a
            // null status means no drag.
            if (!dragDropInformation.DragSource.Equals(this))
            {
                status = base.CanDrag(dragDropInformation);
            }
            else
            {
                Helper.CancelDrag();
                status = null;
            }

            return status;
        }

        /// <summary>
        /// Expands the specified node.
        /// </summary>
        /// <param name="sender">
        /// The node to be expanded.
        /// </param>
        /// <param name="hierarchy">
        /// if set to <c>true</c> there are hierarchical objects.
        /// </param>
        /// <param name="references">
        /// if set to <c>true</c> there are references.
        /// </param>
        public static void Expand(InnerContentContainerTreeItemViewModel sender, bool hierarchy, bool references)
        {
            // Groups take priority over references; when neither is present the node is not
            // expanded, but the busy flag is still cleared.
            if (hierarchy)
            {
                sender.IsExpanded = true;
            }
            else if (references)
            {
                sender.ExpandInnerContent();
            }

            sender.IsBusy = false;
        }

        #region Move

        /// <summary>
        /// Moves to the specified node.
        /// </summary>
        /// <param name="target">The target node.</param>
        /// <param name="list">The objects to be moved.</param>
        public void Move(IViewModel target, List<object> list)
        {
            // A null target or an empty list sends no command; a null list throws here.
            if (target == null || !list.Any())
            {
                return;
            }

            // The target view model and the list are passed through as callback state and read
            // back as e[0] and e[1] in MoveResult, so their order must match.
            this.Context.Execute(
                new Move
                {
                    SourceList = list,
                    Target = target.Model
                },
                this.MoveResult,
                target,
                list);
        }

        /// <summary>
        /// Represent the results of Move operation.
        /// </summary>
        /// <param name="invocation">The service invocation instrance.</param>
        /// <param name="e">The MoveResult arguments.</param>
        private void MoveResult(CommandInvocation invocation, object[] e)
        {
            // Failed or empty move results leave the tree as it is.
            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                return;
            }

            // The target is cast to GraphGroup here, so Move only works with targets of that view
            // model type.
            var target = (GraphGroup)e[0];
            var list = (List<object>)e[1];
            // Expanding considers both existing children and moved items: any group among them
            // expands the node, otherwise any reference expands its inner content; for example
            // moving only references into an empty group expands the inner content.
            Expand(target, target.Model.Children.OfType<Group>().Union(list.OfType<Group>()).Any(), target.Model.Children.OfType<Reference>().Union(list.OfType<Reference>()).Any());
        }

        #endregion

        /// <summary>
        /// Settingses the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        private void SettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FolderPerRow")
            {
                this.UpdateFolderPerRow(this.root.UserSettings.FolderPerRow);
            }
        }

        /// <summary>
        /// Updates the index of folder per row.
        /// </summary>
        /// <param name="count">The ammount of folder per row.</param>
        private void UpdateFolderPerRow(int count)
        {
            // A new dictionary is assigned each time so the reference check in the setter always
            // raises change notification; only the GraphFolder type gets a per-row count.
            this.FolderPerRow = new Dictionary<Type, int>() { { typeof(GraphFolder), count } };
        }

        /// <summary>
        /// Activateds the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Activated(object sender, EventArgs e)
        {
            // Focus is restored only when the owner frame is not already selected and the graph
            // binder exists.
            if (!this.Owner.IsSelected && this.GraphBinder != null)
            {
                DispatchHelper.DispatcherQueueBackground(() =>
                {
                    this.GraphBinder.Focus();
                });
            }
        }

        /// <summary>
        /// Focuses the specified parameters.
        /// </summary>
        /// <param name="parameters">The optional parameters.</param>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        public void Focus(params object[] parameters)
        {
        }

        /// <summary>
        /// Retreives all the associated IClientExtension derived objects.
        /// </summary>
        /// <returns> A list of IClientExtension derived objects.</returns>
        public override IEnumerable<IClientExtension> Extensions()
        {
            var list = new List<IClientExtension>();
            list.AddRange(base.Extensions());
            list.AddRange(TemplatizationContext.SharedExtensions);
            return list;
        }

        /// <summary>
        /// Cleans up memory
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Only the instance currently registered as the global explorer clears the
            // registration, so disposing a group explorer leaves the global one in place.
            if (this.Equals(TemplatizationContext.Explorer))
            {
                TemplatizationContext.SetGlobalExplorer(null);
            }

            if (this.SearchTool != null)
            {
                this.SearchTool.Dispose();
            }

            if (this.Aggregate != null)
            {
                this.Aggregate.PropertyChanged -= this.AggregatePropertyChanged;
            }

            if (this.root != null)
            {
                this.root.UserSettings.PropertyChanged -= SettingsPropertyChanged;
            }

            if (this.ToolsContainer != null)
            {
                this.ToolsContainer.Dispose();
            }

            if (this.Owner != null)
            {
                this.Owner.Activated -= Activated;
                // FrameClosing is set only when an owner exists, alongside removing the Activated
                // handler that MinifyInitialize attached.
                this.FrameClosing = true;
            }

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Updates the menu based on the current focus.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        protected void UpdateMenu()
        {
            this.RaiseViewModelPropertyChanged("MenuCommands");
        }

        /// <summary>
        /// Updates the title for the explorer
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        protected void UpdateTitle()
        {
            // Base Title
            string baseTitle = string.Format(CultureInfo.InvariantCulture, "{0} {1}", TextResources.LabelTemplateExplorer, TextResources.ExplorerEditor);

            // Extra data
            string detailInformation =
                this.Aggregate != null && !(this.Aggregate is Root) ? ((Group)this.Aggregate).Identifier : string.Empty;

            this.Title = detailInformation;
            // A group explorer shows its identifier combined with the base title; the global
            // explorer, whose aggregate is the root or still null, shows only the base title.
            this.TitleBarText = string.IsNullOrEmpty(detailInformation) ? baseTitle : string.Format(CultureInfo.CurrentCulture, Strings.DetailInformation, detailInformation, baseTitle);

            if (this.SearchTool != null)
            {
                this.SearchTool.EmptyText = string.Format(
                CultureInfo.CurrentCulture,
                Strings.SearchGlobalTemplates,
                this.Aggregate != null && !(this.Aggregate is Root) ? ((Group)this.Aggregate).Identifier : TextResources.LabelTemplateExplorer);
            }

            if (this.Frame != null)
            {
                this.Frame.TitleToolTip = this.TitleBarText;
            }
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">Invoke context.</param>
        /// <returns> Help context.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpContext = null;
                FrameworkElement element = item.OriginalSource as FrameworkElement;

            // Clicks on the frame itself, or on sources that are not framework elements, get the
            // general template help topic.
            if (element != null && !(element.DataContext is IViewFrame))
            {
                if (element.DataContext is TemplateExplorer)
                {
                    helpContext = this.GetHelpContext(element);
                }
                else
                {
                    helpContext = new HelpContext("GT.ExpandedFolderEntity", false, string.Empty);
                }
            }
            else
            {
                helpContext = new HelpContext("GT.GlobalTemplate", false, string.Empty);
            }

            return helpContext;
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns> The Help Context.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        private HelpContext GetHelpContext(FrameworkElement element)
        {
            HelpContext helpContext = null;
            var text = element as TextBlock;
            if (text != null)
            {
                // Pane headers are recognised by comparing their text with the localized resource
                // strings, so these matches depend on the current UI language resources.
                if (text.Text.Equals(Strings.Toolbox))
                {
                    helpContext = new HelpContext("GT.ToolBoxPane", false, string.Empty);
                }
                else if (text.Text.Equals(Strings.TaxonomyExplorer))
                {
                    helpContext = new HelpContext("GT.DependencyTreePane", false, string.Empty);
                }
                else if (text.Text.Equals(Strings.ExternalReferences))
                {
                    helpContext = new HelpContext("GT.ExternalReferencesPane", false, string.Empty);
                }
                else if (text.Text.Equals(Strings.UsedFrom))
                {
                    helpContext = new HelpContext("GT.UsedByPane", false, string.Empty);
                }
                else if (element.Name.Equals("PartIcon"))
                {
                    helpContext = new HelpContext("GT.ExpandedFolderEntity", false, string.Empty);
                }
            }
            else
            {
                helpContext = new HelpContext("GT.GlobalTemplate", false, string.Empty);
            }

            return helpContext;
        }

        /// <summary>
        /// Call GetHelpContext to determine whether this interface handles the data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">Invoke context.</param>
        /// <returns>
        /// true, if handle, false, otherwise.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "Unesasary warning.")]
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider handles only requests that carry no specific help item.
            return item.HelpItem == null;
        }
        #endregion

        /// <summary>
        /// Notifies the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public override void Notify(NotificationItemBase message)
        {
            // Notifications of other types fall through to the base handler unchanged.
            var templateCreated = message as TemplateCreationNotification;

            // Show message box only for the browser that create the template
            if (templateCreated != null && templateCreated.SessionID == ClientContext.Instance.Host.CommunicationObject.Session.SessionId
                && (templateCreated.Action == TemplateAction.GroupTemplateImported ||
                    templateCreated.Action == TemplateAction.Parcial))
            {
                // The warning is queued to the UI thread because notifications can arrive off the
                // dispatcher; the base handler still runs immediately without waiting for the
                // message box.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            this.Context.ViewFrame,
                            templateCreated.Warning,
                            Strings.TemplateCountWarning,
                            "Library",
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation,
                            MessageBoxResult.OK);
                    }));
            }
            
            base.Notify(message);
        }
    }
}
