/*
 * Drives a graph editor for a single template. LoadDataContext first wires the owner frame's
 * events. Its default path then asks the domain to get and lock the template. UpdateAggregate
 * installs the returned aggregate and calls Initialize, which queues Registry on the thread pool
 * to build the tool container and graph. StartupComplete then runs on the UI thread, registers the
 * tools, publishes the graph and re-enables closing. Mode switches go through a WriteLock command
 * whose callback pushes the new mode to the tools, graph and menu. A parent editor reference is
 * kept in sync through its Closed event.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
	#region __Namespace__

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using JaldeMex.ProcessExpert.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;

	using ClientEssentials.CommonService;
	using ClientEssentials.Commands;
	using ClientEssentials.UIFramework;
	using ClientEssentials.UIFramework.ClientNotification;
	using ClientEssentials.UIFramework.Design;
	using ClientEssentials.UIFramework.Extensions;
	using ClientEssentials.UIFramework.Interfaces;
	using ClientEssentials.UIFramework.MessageBox;

	using CommonResources.Controls.DragEndPort;
	using CommonResources.Resources;

	using Contracts.Templatization;

	using CanvasFoundation.Core.Binder;
	using CanvasFoundation.Core.Unity;
	using CanvasFoundation.Enums;
	using CanvasFoundation.Interfaces;

	using Controls;

	using Controls.YFiles;

	using Contract.Utils;

	using CoreServices.UIService;
	using Core.Enums;

	using Data;

	using FoundationEssentials;
	using FoundationEssentials.ClientNotification;
	using FoundationEssentials.Commands;
	using FoundationEssentials.DataContracts;
	using FoundationEssentials.FaultContracts;
	using FoundationEssentials.Queries;

	using FoundationUtils;


	using Resources.Base;
	using Resources.Converters;
	using Resources.Views;

	using Zallanex.Services.BaseLib.Core;

	using Templatization;
	using Templatization.Commands;
	using Templatization.Queries;

	using TemplatizationWorkArea.Components;
	using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.IgParsing;

	using TemplatizationWorkArea.Context;

	using Utilities;
	using Utilities.MVVM;
	using Utilities.WPF;

	using Action = System.Action;
	using ConstraintCondition = CanvasFoundation.Core.Commands.ConstraintCondition;
	using ICloseable = ClientEssentials.UIFramework.ICloseable;
	using IGraphicalTool = ClientEssentials.UIFramework.Extensions.IGraphicalTool;
	using SaveDialog = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.SaveDialog;
	using EditorGraphChangeEvent = JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder.EditorGraphChangeEvent;

	#endregion

	[GlobalNotificationSubscriber]
	public abstract partial class BaseTemplateEditorViewModel : FrameContent, IInteractiveViewModel, IContextualizedFrameContent, ISalvage
	{
		#region __Fields__

		/// <summary>
		/// Graph built on the worker thread in Registry. LogicGraph exposes it at once, but it is
		/// copied into Graph only in StartupComplete, after the tools are registered.
		/// </summary>
		private GraphBaseTemplateEditor threadGraph;

		/// <summary>
		/// Set by the constructors. It is forced to ReadOnly when a concurrent-usage fault is
		/// accepted, and changed by EditorModeChanged after a successful WriteLock.
		/// </summary>
		private EditorMode mode;

		private bool isSearching;

		/// <summary>
		/// Created lazily by ClearGraphBindingSelections. Records the selections already cleared so
		/// the recursion in ClearSelectionFromStack stops once it meets one it has seen.
		/// </summary>
		private List<IGraphicalSelection> traversedSelections;

		private ObservableCollection<IContextMenuCommand> menuCommands;

		private ObservableCollection<IContextMenuCommand> inspectMenuCommands;

		private GraphBaseTemplateEditor graph;

		private RelayCommand<object> mouseBindingCommand;

		private bool isStartupComplete;

		private bool openedFromParentTemplate;

		/// <summary>
		/// Set by Save to the Original that was current when the save dialog opened.
		/// </summary>
		private BaseTemplate templateBeforeSave;

		/// <summary>
		/// Captured in the constructors as the template first opened. OnClose uses its identifier
		/// and version to find the parent editor's elements that still point at the pre-save
		/// template.
		/// </summary>
		private BaseTemplate templateBeforeSaveBackup;

		/// <summary>
		/// Set when the save dialog returns OK. OnClose offers to update the parent template only
		/// when this is true.
		/// </summary>
		private bool isSaved;

		private EditorTools tools;

		private SearchViewModel searchTool;

		#endregion

		#region __Properties__

		/// <summary>
		/// Execute Select from template history menu in graph
		/// </summary>
		public bool IsSelectFromMenuActive { get; set; }

		/// <summary>
		/// True only while editing and the aggregate reports modifications. In ReadOnly mode it is
		/// false even if the aggregate is modified.
		/// </summary>
		public bool IsUnsavedChanges
		{
			get
			{
				return (Mode == EditorMode.Edit) && Aggregate.IsModified;
			}
			set
			{
			}
		}

		public string ChildEditorName { get; set; }

		public List<GraphObject> SelectionStack { get; private set; }

		public BaseTemplate Original { get; private set; }

		/// <summary>
		/// Casts ContextInfo to BaseTemplateEditorContext, so the context must be of that type;
		/// OverrideContext creates one.
		/// </summary>
		public TemplatizationContext Context => (BaseTemplateEditorContext)ContextInfo;

		/// <summary>
		/// Null until UpdateAggregate calls SetFrameContentRoot, which is why UpdateTitle falls
		/// back to Original.
		/// </summary>
		public BaseTemplate Aggregate => (BaseTemplate)FrameContentRoot;

		internal BaseTemplateViewModel AggregateViewModel { get; private set; }

		[RaisePropertyChanged]
		public ObservableCollection<IContextMenuCommand> MenuCommands
		{
			get
			{
				return menuCommands;
			}
			set
			{
				if (menuCommands != value)
				{
					menuCommands = value;
					RaiseViewModelPropertyChanged("MenuCommands");
				}
			}
		}

		[RaisePropertyChanged]
		public ObservableCollection<IContextMenuCommand> InspectMenuCommands
		{
			get
			{
				return inspectMenuCommands;
			}
			set
			{
				if (inspectMenuCommands != value)
				{
					inspectMenuCommands = value;
					RaiseViewModelPropertyChanged("InspectMenuCommands");
				}
			}
		}

		/// <summary>
		/// Queried again on every get, using the "Tws.MainMenuItem" key, unlike the "Tws.$MainMenu"
		/// key that UpdateMenu uses to fill MenuCommands.
		/// </summary>
		public IEnumerable<ICommand> MainMenuCommands => Owner.DomainObjectService.GetCommandTriggersCommands(Aggregate, this, null, CommandTriggers.Header, true, "Tws.MainMenuItem");

		public GraphBaseTemplateEditor LogicGraph => threadGraph;

		[RaisePropertyChanged]
		public GraphBaseTemplateEditor Graph
		{
			get
			{
				return graph;
			}
			private set
			{
				if (graph != value)
				{
					graph = value;
					RaiseViewModelPropertyChanged("Graph");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> MouseBindingCommand
		{
			get
			{
				return mouseBindingCommand;
			}
			private set
			{
				if (mouseBindingCommand != value)
				{
					mouseBindingCommand = value;
					RaiseViewModelPropertyChanged("MouseBindingCommand");
				}
			}
		}

		protected BaseTemplateEditorContext BaseTemplateEditorContext => (BaseTemplateEditorContext)ContextInfo;

		protected string EditorName { get; set; }

		[RaisePropertyChanged]
		public bool IsStartupComplete
		{
			get
			{
				return isStartupComplete;
			}
			set
			{
				if (isStartupComplete != value)
				{
					isStartupComplete = value;
					RaiseViewModelPropertyChanged("IsStartupComplete");
				}
			}
		}

		/// <summary>
		/// Raises the change notification on every assignment, even when the value is the same.
		/// </summary>
		public EditorMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
				RaiseViewModelPropertyChanged("Mode");
			}
		}

		[RaisePropertyChanged]
		public bool OpenedFromParentTemplate
		{
			get
			{
				return openedFromParentTemplate;
			}
			private set
			{
				if (openedFromParentTemplate != value)
				{
					openedFromParentTemplate = value;
					RaiseViewModelPropertyChanged("OpenedFromParentTemplate");
				}
			}
		}

		public BaseTemplate LastOpenedParentTemplate { get; private set; }

		public BaseTemplateEditorViewModel ParentTemplateEditor { get; private set; }

		[RaisePropertyChanged]
		public EditorTools Tools
		{
			get
			{
				return tools;
			}
			private set
			{
				if (tools != value)
				{
					tools = value;
					RaiseViewModelPropertyChanged("Tools");
				}
			}
		}

		public bool IsSearching
		{
			get
			{
				return isSearching;
			}
			set
			{
				isSearching = value;
				RaiseViewModelPropertyChanged("IsSearching");
			}
		}

		[RaisePropertyChanged]
		public SearchViewModel SearchTool
		{
			get
			{
				return searchTool;
			}
			set
			{
				if (searchTool != value)
				{
					searchTool = value;
					RaiseViewModelPropertyChanged("SearchTool");
				}
			}
		}

		#endregion

		#region __PROPERTIES__

		/// <summary>
		/// Can this viewmodel be closed by our class ViewContainer (using the X of a tab etc).
		/// </summary>
		public override bool CanDispose => true;

		#endregion

		#region __Events__

		/// <summary>
		/// Raised by EditorModeChanged after Mode, the tools, the graph and the menu have all been
		/// updated.
		/// </summary>
		public event EventHandler EditorModeChangedHandler;

		public event EventHandler EditorModePrintHandler;

		// Raised to select all
		public event EventHandler EditorModeSelectAllHandler;

		// Raised to invert select
		public event EventHandler EditorModeInvertSelectHandler;

		// Raised to Deselect all
		public event EventHandler EditorModeDeselectAllSelectHandler;

		/// <summary>
		/// Raised by RaiseTemplateSave. When nothing is subscribed, the callback passed there is
		/// invoked directly instead.
		/// </summary>
		public event EventHandler TemplateEditorClosingHandler;

		/// <summary>
		/// Raised first in Closing; a subscriber that sets Cancel stops the close before any save
		/// prompt.
		/// </summary>
		public event EventHandler CanCloseTemplateHandler;

		// Raised whenever the owner frame is activated
		public event EventHandler OnActivatedHandler;

		/// <summary>
		/// Raised at the end of OnClose. Child editors listen to it through ParentClosed to drop
		/// their parent reference.
		/// </summary>
		public event EventHandler Closed;

		#endregion

		#region __CONSTRUCTORS__

		/// <param name="sender">Opening IncludePort from IncludePortViewModel</param>
		protected BaseTemplateEditorViewModel(Reference sender, EditorMode mode)
			: this(sender.Target, mode)
		{
		}

		/// <param name="sender">Opening IncludePort from IncludePortViewModel</param>
		protected BaseTemplateEditorViewModel(Reference sender)
			: this(sender.Target, EditorMode.ReadOnly)
		{
		}

		/// <param name="sender">Opening Editor from BrowserViewModel</param>
		protected BaseTemplateEditorViewModel(BaseTemplate sender)
			: this(sender, EditorMode.ReadOnly)
		{
		}

		/// <summary>
		/// Standard case from the System Browser.
		/// Called from runtime.
		/// </summary>
		protected BaseTemplateEditorViewModel(BaseTemplate baseTemplate, EditorMode mode)
		{

			LoadingIndicatorInformation = Strings.GenericLoadingMessage;

			OpenedFromParentTemplate = false;
			ParentTemplateEditor = null;

			Mode = mode;
			Original = baseTemplate;

			// Runs before SelectionStack and the menu collections are created, so an override of
			// OnEditorInstantiated must not use them.
			EditorInstanciated();

			SelectionStack = new List<GraphObject>();

			// Subscribe to undo redo message
			ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<UndoRedoChanged>(this);

			// Initialize menu collections
			MenuCommands = new ObservableCollection<IContextMenuCommand>();
			InspectMenuCommands = new ObservableCollection<IContextMenuCommand>();

			// Paired with RemoveWorkFrame in CleanUpmanagedResources, which runs when the frame is
			// disposed.
			GarbageCollectionHelper.AddWorkFrame();

			templateBeforeSaveBackup = Original;
		}

		/// <summary>
		/// Standard case from the System Browser.
		/// Called from runtime.
		/// Called for opening a composite template within another template.		
		/// </summary>
		protected BaseTemplateEditorViewModel(BaseTemplate baseTemplate, EditorMode mode, BaseTemplateEditorViewModel parent)
		{
			LoadingIndicatorInformation = Strings.GenericLoadingMessage;

			// The flag follows whether a parent was passed, but the subscription below
			// dereferences parent unconditionally.
			OpenedFromParentTemplate = (parent != null);
			ParentTemplateEditor = parent;

			Mode = mode;
			Original = baseTemplate;

			EditorInstanciated();

			SelectionStack = new List<GraphObject>();

			// Subscribe to undo redo message
			ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<UndoRedoChanged>(this);

			// Initialize menu collections
			MenuCommands = new ObservableCollection<IContextMenuCommand>();
			InspectMenuCommands = new ObservableCollection<IContextMenuCommand>();

			GarbageCollectionHelper.AddWorkFrame();

			// This subscription is removed again by ParentClosed or replaced by
			// UpdateParentTemplate.
			parent.Closed += ParentClosed;
			LastOpenedParentTemplate = parent.Original;

			templateBeforeSaveBackup = Original;
		}

		/// <summary>
		/// Moves the Closed subscription from the old parent editor to the new one, then rebuilds
		/// the menu. Passing the current parent returns early, so the subscription is never
		/// doubled.
		/// </summary>
		public void UpdateParentTemplate(BaseTemplateEditorViewModel parent)
		{
			if (ParentTemplateEditor == parent)
			{
				return;
			}

			if (ParentTemplateEditor != null)
			{
				ParentTemplateEditor.Closed -= ParentClosed;
			}

			ParentTemplateEditor = parent;
			LastOpenedParentTemplate = parent.Original;
			ParentTemplateEditor.Closed += ParentClosed;
			UpdateMenu();
		}

		/// <summary>
		/// Detaches from the closed parent and clears the reference. The null check makes a second
		/// notification harmless.
		/// </summary>
		private void ParentClosed(object sender, EventArgs e)
		{
			if (ParentTemplateEditor == null)
			{
				return;
			}

			ParentTemplateEditor.Closed -= ParentClosed;
			ParentTemplateEditor = null;
			UpdateMenu();
		}

		#endregion

		#region __Privates__

		private void EditorInstanciated()
		{
			OnEditorInstantiated();
		}

		protected virtual void OnEditorInstantiated()
		{
		}

		#endregion

		#region __PUBLIC METHODS____

		/// <summary>
		/// Sealed so the load order stays fixed: frame wiring, then the type-specific handler, then
		/// optionally a direct Initialize.
		/// </summary>
		public sealed override void LoadDataContext()
		{
			MinifyInitialize();

			// Prevents the user from closing the editor before everything is done loading
			Owner.IsClosable = false;

			// The default HandlerInitialize starts the asynchronous get-and-lock and returns true,
			// so Initialize runs later from UpdateAggregate. An override that returns false starts
			// loading immediately with the current Aggregate.
			if (!HandlerInitialize(Aggregate))
			{
				Initialize();
			}
		}

		/// <summary>
		/// Creates the search tool and mouse command and subscribes to the owner's Closing and
		/// Activated events. CleanUpmanagedResources removes both subscriptions.
		/// </summary>
		protected virtual void MinifyInitialize()
		{
			SearchTool = new SearchTemplateEditorViewModel(Owner);
			MouseBindingCommand = new RelayCommand<object>(MouseBinding);
			Owner.Closing += Closing;
			Owner.Activated += Activated;
		}

		/// <summary>
		/// Does some things necessary depending on the type being opened
		/// </summary>
		/// <param name="model">The model that will be opened</param>
		/// <returns>Whether it is a special case and full loading should not go through</returns>
		protected virtual bool HandlerInitialize(BaseTemplate model)
		{
			// Returning true tells LoadDataContext not to call Initialize itself.
			GetAndLockBaseTemplate();
			return true;
		}

		/// <summary>
		/// Load Supported Objects with the domain service.
		/// Registrations to Editor events
		/// Update the display name
		/// </summary>
		private void Initialize()
		{
			// Title and menu are set on the calling thread; the slow graph preparation is moved
			// off it.
			UpdateTitle();
			UpdateMenu();
			ThreadPool.QueueUserWorkItem(Registry);
		}

		/// <summary>
		/// Loads and prepares the graph in a background thread
		/// </summary>
		private void Registry(object args)
		{
		    // Runs on a thread-pool thread. Everything up to the Dispatcher.Invoke below executes
		    // there, including both synchronous domain queries.
		    this.Context.Initialize();
			Tools = PrepareToolContainer();
			AggregateViewModel = GenerateAggregateViewMode(Aggregate);

			// The title was already set by Initialize, so the loading message can name the
			// template.
			LoadingIndicatorInformation = string.Format(CultureInfo.CurrentCulture, Strings.LoadingMessage, Title);

			// Supported types and their limits must be in the context before the graph is created
			// and initialized, since both are read from the context.
			Context.SupportedObjects = Context.SyncQuery<List<string>>(new GetSupportedTypes { Target = Aggregate });
			Context.ObjectsLimit = Context.SyncQuery<List<ObjectLimit>>(new GetSupportedTypesLimit { Target = Aggregate });

			// Since the graph creation has to be done in the UI's thread, then we invoke it
			threadGraph = GenerateGraphViewMode();
			// The graph is initialized here but only becomes visible through Graph in
			// StartupComplete.
			threadGraph.Initialize();
			
			// Invoke blocks the worker until StartupComplete has finished on the UI thread at
			// Loaded priority.
			Application.Current.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(StartupComplete));
		}

	    protected abstract BaseTemplateViewModel GenerateAggregateViewMode(BaseTemplate sender);

        protected abstract GraphBaseTemplateEditor GenerateGraphViewMode();

	    /// <summary>
	    /// Tools are registered before Graph is assigned and IsStartupComplete is set, so views
	    /// that react to those changes see a complete tool set.
	    /// </summary>
	    private void StartupComplete()
		{
			// Intialize tools
			InitializeTools();
			Graph = threadGraph;
			IsStartupComplete = true;

			Graph.OnEditorStartupCompleted();
			if (Graph != null && Graph.Binder != null && Graph.Binder.BaseGraph != null)
			{
				// Closing is re-enabled at ContextIdle priority, after pending work on the graph's
				// dispatcher has run, so the frame cannot be closed while the graph is still
				// settling.
				Graph.Binder.BaseGraph.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
				{
					// Make sure it's going to be closed afterwards
					Owner.IsClosable = true;
				}));
			}
			else
			{
				// Make sure it's going to be closed afterwards
				Owner.IsClosable = true;
			}
			// Notify the sub class
			OnStartupComplete();
			// Signals the base frame that loading ended, after the subclass hook has run.
			LoadDataContextFinished();
		}

		protected virtual void OnStartupComplete()
		{
		}

		private void GetAndLockBaseTemplate()
		{
			// Edit requests a write lock only in Edit mode. Faults are marked as handled, so
			// UpdateAggregate decides what the user sees.
			BaseTemplateEditorContext.Execute(new GetAndLockTemplate{ Target = Original, Edit = Mode == EditorMode.Edit }, UpdateAggregate, new GlobalFaultSuppression { Handled = true });
		}

		/// <summary>
		/// Handles the notification form Domain Services and sets the new view model.
		/// </summary>
		private void UpdateAggregate(CommandInvocation invocation, params object[] e)
		{
			// A failure other than a concurrent-usage fault shows an error and closes the frame. A
			// concurrent-usage fault instead asks whether to open read-only.
			if (!invocation.Result.IsSuccess && !(invocation.Result.Fault is ConcurrentUsageFault))
			{
				OnLoadFailure(true);
				return;
			}

			if (invocation.Result.Fault is ConcurrentUsageFault)
			{
				var result = Context.ShowMessageBlockingAll(
					string.Format(CultureInfo.CurrentCulture, Strings.MsgxForzeReadOnly, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, Original.Identifier, Original.Version)),
					new MessageDialog { CommandHeader = TextResources.LabelError, AssociatedTargets = new List<object> { Original } },
					MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);

				// Yes switches to ReadOnly and repeats the request, which then has Edit false. No
				// closes the frame without a further error message.
				if (result == MessageBoxResult.Yes)
				{
					Mode = EditorMode.ReadOnly;
					GetAndLockBaseTemplate();
				}
				else
				{
					OnLoadFailure(false);
				}

				return;
			}

			// The double cast goes through object because the result type is only known to be a
			// ResultObject at runtime.
			GetTemplateResult stat = ((ResultObject<GetTemplateResult>)(object)invocation.Result).Result;

			SetFrameContentRoot(stat.BaseTemplate);
			// Keeps the title and supported types current. The handler is removed in
			// CleanUpmanagedResources.
			Aggregate.PropertyChanged += AggregatePropertyChanged;

			Initialize();
		}

		private void AggregatePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// These four properties feed the title and its "*" marker.
			if (e.PropertyName == "Identifier" || e.PropertyName == "Version" || e.PropertyName == "IsModified" || e.PropertyName == "ChangeDescription")
			{
				UpdateTitle();
			}

			if (e.PropertyName == "Type")
			{
				UpdateSupportedBaseTemplates();
			}
		}

		protected override IContentContext OverrideContext()
		{
			return new BaseTemplateEditorContext(Owner);
		}

		/// <summary>
		/// Calls Domain Services to change the editor mode.
		/// </summary>
		/// <param name="newMode">Finish Edit Mode -> ReadOnlyMode, Start Edit Mode -> EditMode</param>
		public void ChangeEditorMode(EditorMode newMode)
		{
			// Requesting the current mode does nothing. The new mode travels as the callback
			// argument and comes back as e[0].
			if (newMode == Mode)
			{
				return;
			}

			Context.Execute(new WriteLock { Aggregate = Original, Temporal = Aggregate }, EditorModeChanged, newMode);
		}

		private void EditorModeChanged(CommandInvocation invocation, object[] e)
		{
			// A null or failed result leaves the mode and all tools unchanged.
			if ((invocation.Result == null) || !invocation.Result.IsSuccess)
			{
				return;
			}

			// Mode is assigned first so the title, tools, graph and menu all read the new mode
			// when they refresh.
			Mode = (EditorMode)e[0];
			UpdateTitle();
			Tools.OnEditorModeChange();
			UpdateToolsOnEditorModeChange();
			Graph.OnEditorModeChange();
			UpdateMenu();

			if (EditorModeChangedHandler != null)
			{
				EditorModeChangedHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Helper METHOD to send the updated event from the ViewModels.
		/// </summary>
		/// <param name="model">The viewmodel domain object that was updated</param>
		/// <param name="code"> Property Name </param>
		public void ObjectUpdated(Data.Entity model, string code)
		{
			BaseTemplateEditorContext.ObjectUpdated(model, code);
		}

		public virtual void BindingDeleted(Binding binding)
		{
			BaseTemplateEditorContext.BindingsUpdated(binding);
		}

		public virtual void BindingAdded(Binding binding)
		{
			BaseTemplateEditorContext.BindingsUpdated(binding);
		}

		/// <summary>
		/// Selects an entity in the graph view.
		/// </summary>
		/// <param name="sender">The entity to select</param>
		public void Select(Data.Entity sender)
		{
			// Entities without a view model in the graph are ignored.
			var target = Graph.Factories.GetEntityViewModel(sender);

			if (target != null)
			{
				target.IsSelected = true;
			}
		}

		public Tools GetToolsInstance()
		{
			return Tools;
		}

		/// <summary>
		/// Called from StartupComplete on the UI thread. Tools returned by GetToolsCollection are
		/// only registered here; UpdateToolsOnStartup is not called from this method.
		/// </summary>
		private void InitializeTools()
		{
			foreach (var tool in GetToolsCollection())
			{
				Tools.RegisterTool(tool);
			}
		}

		protected virtual EditorTools PrepareToolContainer()
		{
			return new EditorTools(BaseTemplateEditorContext);
		}

		/// <summary>
		/// The default supplies no tools; subclasses override this to add their own.
		/// </summary>
		protected virtual IEnumerable<IGraphicalTool> GetToolsCollection()
		{
			var sets = new List<IGraphicalTool>();

			return sets;
		}

		/// <summary>
		/// Notifies every registered tool. OpenTool does the same for a single tool added after
		/// startup.
		/// </summary>
		protected virtual void UpdateToolsOnStartup()
		{
			foreach (var tool in Tools.Collection)
			{
				tool.OnEditorStartup();
			}
		}

		/// <summary>
		/// Only tools implementing IEditorTool take part in mode changes.
		/// </summary>
		protected virtual void UpdateToolsOnEditorModeChange()
		{
			foreach (var component in Tools.Collection.OfType<IEditorTool>())
			{
				component.OnEditorModeChange();
			}
		}

		/// <summary>
		/// A tool already registered is brought forward; an unknown one is registered and
		/// initialized through OpenTool.
		/// </summary>
		public void SelectOrOpenTool(IGraphicalTool tool)
		{
			if (tool == null)
			{
				return;
			}

			if (Tools.Collection.Contains(tool))
			{
				SelectTool(tool);
				return;
			}

			OpenTool(tool);
		}

		public void SelectTool(IGraphicalTool tool)
		{
			if (tool == null)
			{
				return;
			}

			if (Tools.Collection.Contains(tool))
			{
				// Clearing and then setting the flag forces a change notification even when the
				// tool was already selected.
				tool.IsToolSelected = false;
				tool.IsToolSelected = true;
			}
		}

		/// <summary>
		/// A tool opened before startup completes gets no OnEditorStartup call here. In Edit mode
		/// an editor tool is also told about the mode so it matches tools that were present at the
		/// switch.
		/// </summary>
		public void OpenTool(IGraphicalTool tool)
		{
			if (tool == null)
			{
				return;
			}

			Tools.RegisterTool(tool);

			if (IsStartupComplete)
			{
				tool.OnEditorStartup();
			}

			var editorTool = tool as IEditorTool;

			if ((editorTool != null) && (Mode == EditorMode.Edit))
			{
				editorTool.OnEditorModeChange();
			}
		}

		/// <summary>
		/// Used by the browser to open up another browser. The new instance is pinned by default and can be closed.
		/// Closed can/can't be overwritten in sub classes as necessary.
		/// </summary>
		/// <returns>New instance of the browser</returns>
		protected internal virtual BrowserViewModel GetBrowserInstance()
		{
			return new BrowserViewModel(Owner) { IsPinned = true, AllowClose = true };
		}

		/// <summary>
		/// Called when an exception occurs on the Inspector
		/// NOTE: never delete this method! A few templates are using it
		/// </summary>
		/// <param name="sender">The Data Context from where the Exception occurred</param>
		internal virtual void OnInspectorException(InspectorItemViewModel sender)
		{
		}

		protected override void OnNotification(NotificationItemBase message)
		{
		}
	    /// <summary>
	    /// Reads the identifier and version from the editor's Original, not from its edited
	    /// aggregate.
	    /// </summary>
	    public static string TitleFormat(BaseTemplateEditorContext context, string title)
		{
			return string.Format(CultureInfo.InvariantCulture, Strings.TitleFormat, context.Editor.Original.Identifier, context.Editor.Original.Version, title);
		}

	    /// <summary>
	    /// With feedback false, as after refusing read-only mode, the frame closes without an error
	    /// message.
	    /// </summary>
	    private void OnLoadFailure(bool feedback)
		{
			if (feedback)
			{
				Context.Error(Strings.LxTemplateLoadFailure, string.Format(CultureInfo.CurrentCulture, Strings.MsgxTemplateLoadFailure, Original.Identifier, Original.Version), null);
			}

			((ICloseable)Owner).TryClose();
		}

		/// <summary>
		/// For a member view model, its containing block is selected before the member itself.
		/// </summary>
		public void GoTo(Data.Entity sender)
		{
			var viewModel = Graph.Factories.GetEntityViewModel(sender);

			if (viewModel == null)
			{
				return;
			}

			var item = viewModel as GraphMemberViewModel;

			if (item != null)
			{
				item.GraphBlock.IsSelected = true;
				item.IsSelected = true;
			}
			else
			{
				viewModel.IsSelected = true;
			}
		}

		/// <summary>
		/// Inverts the selection.
		/// </summary>
		public void InvertSelection()
		{
			// This list is materialized first. If it stayed lazy, it would be evaluated after the
			// deselection and pick up the elements just cleared. Example: A selected and B
			// unselected ends with A unselected and only B selected.
			var elementsToSelect = (from element in Graph.Elements.OfType<GraphElementViewModel>()
				where !element.IsSelected
				select element).ToList();

			var elementsToUnselect = from element in Graph.Elements.OfType<GraphElementViewModel>()
				where element.IsSelected
				select element;

			// The unselect query is lazy, but it is enumerated here before anything has been
			// selected, so it still holds the originally selected elements.
			ChangeSelection(elementsToUnselect, false);
			ChangeSelection(elementsToSelect, true);
		}

		/// <summary>
		/// Call select all.
		/// </summary>
		public void SelectAll()
		{
			if (EditorModeSelectAllHandler != null)
			{
				EditorModeSelectAllHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Deselect all elements.
		/// </summary>
		public void CleanSelection()
		{
			var elementsOnSelection = from element in Graph.Elements.OfType<GraphElementViewModel>()
				where element.IsSelected
				select element;

			ChangeSelection(elementsOnSelection, false);
		}

		/// <summary>
		/// Every change is wrapped in Multiselection(true/false) on the binder so the loop is
		/// handled as one multi-selection; the flag is reset after the loop.
		/// </summary>
		internal void ChangeSelection(IEnumerable<GraphElementViewModel> collection, bool value)
		{
			Graph.Binder.Multiselection(true);

			foreach (var element in collection)
			{
				element.IsSelected = value;
			}

			Graph.Binder.Multiselection(false);
		}

		/// <summary>
		/// Selection from the graph.
		/// </summary>
		/// <param name="sender">The Data Context from where the selection event was fired.</param>
		public virtual void OnSelectionChanged(GraphObject sender)
		{
			// A newly selected object is pushed once and forwarded to the binder, except graph
			// members. A deselected object, or a selected one already on the stack, is removed.
			if (sender.IsSelected && !SelectionStack.Contains(sender))
			{
				SelectionStack.Add(sender);
				//for mapping , selection happens at graphmap level
				if (!(sender is GraphMemberViewModel))
				{
					Graph.Binder.SelectGraphItem(sender);
				}
			}
			else
			{
				SelectionStack.Remove(sender);
			}
		}

		/// <summary> 
		/// Raised to InvertSelect 
		/// </summary>
		public void InvertSelect()
		{
			if (EditorModeInvertSelectHandler != null)
			{
				EditorModeInvertSelectHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raised to DeselectAll 
		/// </summary>
		public void DeselectAll()
		{
			if (EditorModeDeselectAllSelectHandler != null)
			{
				EditorModeDeselectAllSelectHandler(this, new EventArgs());
			}
		}

		#endregion

		#region __PROTECTED_METHODS__

		#region workspace Menu Commands

		/// <summary>
		/// Rebuilds both menus from the domain's command triggers for the current aggregate.
		/// UpdateParentTemplate, ParentClosed, Initialize and EditorModeChanged call it whenever
		/// something the commands depend on changes.
		/// </summary>
		protected void UpdateMenu()
		{
			MenuCommands.Clear();
			InspectMenuCommands.Clear();

			Helper.CleanCommands(MenuCommands.ToList());
			Helper.CleanCommands(InspectMenuCommands.ToList());
			// Without an owner the menus stay empty.
			if (Owner != null)
			{
				MenuCommands.AddRange(Owner.DomainObjectService.GetCommandTriggersCommands(Aggregate, this, null, CommandTriggers.Header, true, "Tws.$MainMenu").ToList());
				InspectMenuCommands.AddRange(Owner.DomainObjectService.GetCommandTriggersCommands(Aggregate, this, null, CommandTriggers.Header, true, "Tws.$InspectMenu").ToList());
			}
		}

		#endregion

		protected virtual void MouseBinding(object parameter)
		{
		}

		#endregion
		/// <summary>
		/// Marshals to the UI thread if needed, because the aggregate's Type change may be raised
		/// from another thread. The browser tool is refreshed only if it is open.
		/// </summary>
		public void UpdateSupportedBaseTemplates()
		{
			DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
			{
				var browserViewModel = (BrowserViewModel)Context.GetTool(typeof(BrowserViewModel));
				browserViewModel?.Update();
			}, false);
		}

		private void UpdateTitle()
		{
			// Before the aggregate is loaded, the identifier comes from Original; the version
			// always comes from Original.
			var template = Aggregate ?? Original;
			var identifier = template.Identifier;
			var version = Original.Version;
			var templateText = string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, identifier, version);

			// The "*" appears only for a modified aggregate in Edit mode, so for template X
			// version 2.0 the title becomes "*" followed by the TemplateFormat text.
			var title = template.IsModified && Mode == EditorMode.Edit
				? string.Format(CultureInfo.InvariantCulture, "{0}{1}", "*", templateText)
				: templateText;

			Title = title;
			ConstructDomianString(identifier, version, EditorName);
		}

		private void ConstructDomianString(string identifier, System.Version version, string editorName)
		{
			// For identifier X, version 2.0 and editor name E this yields "Global Template : 'X
			// (2.0)' E", with the read-only text appended in ReadOnly mode.
			var text = string.Format(CultureInfo.InvariantCulture, "{0} : '{1} ({2})' {3}", "Global Template", identifier, version, editorName);

			if (Mode == EditorMode.ReadOnly)
			{
				text = string.Format(CultureInfo.InvariantCulture, "{0} {1}", text, Strings.ReadOnly);
			}

			TitleBarText = text;

			// The owner tooltip mirrors the title bar text whenever an owner exists.
			if (Owner != null)
			{
				Owner.TitleToolTip = TitleBarText;
			}
		}
	}
}
