using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    using ModifierKeys = System.Windows.Input.ModifierKeys;
    /// <summary>
    /// A view model base which abstracts most of the common features as needed by any type of BaseTemplate based graph editor.
    /// </summary>
    public abstract class GraphBaseTemplateEditor : InteractiveViewModelBase, IGraph
    {
        #region Fields

        /// <summary>
        /// Field holding the position of an element for future an element to be created.
        /// </summary>
        private Position elementPosition;

        /// <summary>
        /// Field holding the data that should be applied on the element to be created.
        /// </summary>
        private object baseTemplate;

        /// <summary>
        /// The key to be used by the GraphEditor IViewModelProvider implementations, so that they may bind their own classes.
        /// </summary>
        public const string GraphExtensionEditorObjectContext = "graph.extension.templatization.object";

        /// <summary>
        /// Property holding the graph's relative location where a command interface is shown waiting on user action.
        /// </summary>
        private Point? commandsLocation;

        /// <summary>
        /// Interface for an <see cref="IGraphBinder"/> object which serves as a translator for any backend interaction.
        /// </summary>
        private BaseTemplateEditorBinder binder;

        /// <summary>
        /// Property holding the current relative point of the current mouse position regarding the graph.
        /// </summary>
        private Point mouseLocation;

        /// <summary>
        /// Field holding the element viewmodels shown in the graph.
        /// </summary>
        private ObservableCollection<GraphObject> elements = new ObservableCollection<GraphObject>();

        /// <summary>
        /// Field holding the binding viewmodels shown in the graph.
        /// </summary>
        private ObservableCollection<IGraphBinding> bindings = new ObservableCollection<IGraphBinding>();

        #endregion

        #region Relaycommands

        private RelayCommand<DropGraphEventArgs> externalRequestCommand;
        private RelayCommand<CanCreateEdgeEventArgs> canCreateBindingCommand;
        private RelayCommand<CreateEdgeEventArgs> edgeCreateCommand;
        private RelayCommand<DeleteEdgeEventArgs> deleteEdgeCommand;
        private RelayCommand<LayoutExecutedEventArgs> layoutExecutedCommand;
        private RelayCommand<ClearSelectionEventArgs> clearSelectionCommand;

        #endregion

        private bool allowLayout;

        /// <summary>
        /// Constructor implementation.
        /// </summary>
        protected GraphBaseTemplateEditor(object model, IViewFrame frame)
            : base(model, frame)
        {
            // The input command is bound to the editor from the frame's context at construction,
            // before Initialize runs.
            InputCommand = new InputBindingCommand(frame, model, Context.Editor);
        }

        /// <summary>
        /// Gets or sets the property holding the graph's relative location where a command interface is shown waiting on user action.
        /// </summary>
        public Point? CommandsLocation
        {
            get
            {
                return this.commandsLocation;
            }

            set
            {
                this.commandsLocation = value;
                RaiseViewModelPropertyChanged("CommandsLocation");
            }
        }

        /// <summary>
        /// Gets the template which is being edited by this viewmodel.
        /// </summary>
        public new BaseTemplate BaseTemplate
        {
            get
            {
                return (BaseTemplate)Model;
            }
        }

        /// <summary>
        /// Gets the context information which is being used by this viewmodel and the rest of it's related objects.
        /// </summary>
        public new BaseTemplateEditorContext Context
        {
            get
            {
                return (BaseTemplateEditorContext)(((IContextProvider)Frame).ContextInfo);
            }
        }

        /// <summary>
        /// Gets or sets the interface for an <see cref="IGraphBinder"/> object which serves as a translator for any backend interaction.
        /// </summary>
        [RaisePropertyChanged]
        public BaseTemplateEditorBinder Binder
        {
            get
            {
                return this.binder;
            }

            set
            {
                if (this.binder != value)
                {
                    this.binder = value;
                    this.RaiseViewModelPropertyChanged("Binder");
                }
            }
        }

        /// <summary>
        /// Gets the command related to the current type of BaseTemplate.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                return Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(Context.Aggregate, Context.Editor, null, CommandTriggers.GraphEditor, true);
            }
        }

        /// <summary>
        /// Gets or sets the property holding the current relative point of the current mouse position regarding the graph.
        /// </summary>
        [RaisePropertyChanged]
        public Point MouseLocation
        {
            get
            {
                return this.mouseLocation;
            }

            set
            {
                if (this.mouseLocation != value)
                {
                    this.mouseLocation = value;
                    this.RaiseViewModelPropertyChanged("MouseLocation");
                }
            }
        }

        /// <summary>
        /// Gets the property to which the factories which should produce IGraphElement objects to be used in this viewmodel are bound.
        /// </summary>
        public GraphFactories Factories
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the property holding an enumerable collection of <see cref="IGraphBinding"/> objects.
        /// </summary>
        public ObservableCollection<IGraphBinding> Bindings { get => this.bindings; set { this.bindings = value; this.RaiseViewModelPropertyChanged("Bindings"); } }

        /// <summary>
        /// Gets or sets the property holding an enumerable collection of <see cref="GraphElementViewModel"/> objects.
        /// </summary>
        public ObservableCollection<GraphObject> Elements { get => this.elements; set { this.elements = value; this.RaiseViewModelPropertyChanged("Elements"); } }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive external requests is bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<DropGraphEventArgs> ExternalRequestCommand
        {
            get
            {
                return this.externalRequestCommand;
            }

            set
            {
                if (this.externalRequestCommand != value)
                {
                    this.externalRequestCommand = value;
                    this.RaiseViewModelPropertyChanged("ExternalRequestCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive requests for verification if the creation of a dummy <see cref="BindingViewModelBase"/> edge may occur, is bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<CanCreateEdgeEventArgs> CanCreateBindingCommand
        {
            get
            {
                return this.canCreateBindingCommand;
            }

            set
            {
                if (this.canCreateBindingCommand != value)
                {
                    this.canCreateBindingCommand = value;
                    this.RaiseViewModelPropertyChanged("CanCreateBindingCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive requests for creation of a permanent <see cref="BindingViewModelBase"/> edge on a dummy edge, is bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<CreateEdgeEventArgs> EdgeCreateCommand
        {
            get
            {
                return this.edgeCreateCommand;
            }

            set
            {
                if (this.edgeCreateCommand != value)
                {
                    this.edgeCreateCommand = value;
                    this.RaiseViewModelPropertyChanged("EdgeCreateCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive requests for the removal of <see cref="BindingViewModelBase"/> edges, is bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<DeleteEdgeEventArgs> DeleteEdgeCommand
        {
            get
            {
                return this.deleteEdgeCommand;
            }

            set
            {
                if (this.deleteEdgeCommand != value)
                {
                    this.deleteEdgeCommand = value;
                    this.RaiseViewModelPropertyChanged("DeleteEdgeCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive updates for when a graph element has been moved, has been bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<LayoutExecutedEventArgs> LayoutExecutedCommand
        {
            get
            {
                return this.layoutExecutedCommand;
            }

            set
            {
                if (this.layoutExecutedCommand != value)
                {
                    this.layoutExecutedCommand = value;
                    this.RaiseViewModelPropertyChanged("LayoutExecutedCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the property to which the command which is meant to receive requests for clearing of selection in the <see cref="GraphEditorViewModelBase"/>, is bound.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<ClearSelectionEventArgs> ClearSelectionCommand
        {
            get
            {
                return this.clearSelectionCommand;
            }

            set
            {
                if (this.clearSelectionCommand != value)
                {
                    this.clearSelectionCommand = value;
                    this.RaiseViewModelPropertyChanged("ClearSelectionCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if smart layout is allowed or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowLayout
        {
            get
            {
                return this.allowLayout;
            }

            set
            {
                if (this.allowLayout != value)
                {
                    this.allowLayout = value;
                    this.RaiseViewModelPropertyChanged("AllowLayout");
                }
            }
        }

        /// <summary>
        /// Gets a property holding the boolean flag used to determine if collection change listeners should always be active or not.
        /// </summary>
        public bool CollectionAdapterDisabled { get; private set; }

        /// <summary>
        /// Generates a binder reference to be used by this viewmodel.
        /// </summary>
        /// <returns>Returns the generated viewmodel.</returns>
        protected abstract BaseTemplateEditorBinder OnGenerateBinder();

        /// <summary>
        /// This initializes the graph's contents.
        /// </summary>
        public void Initialize()
        {
            // This method should be run for after the graph control's datacontext has been safely set.
            InitializeBinder();
            // The order matters. Factories must exist before InitializeEntities builds view
            // models, and AddElements later casts Binder, which InitializeBinder sets first.
            InitializeFactories();
            InitializeCommands();
            InitializeEntities();
            OnInitialize();
        }

        /// <summary>
        /// This initializes the elements retrieved from the <see cref="BaseTemplate"/> instance attached to the <see cref="EditorContext"/> object.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Retrieves the <see cref="Element"/> objects from the <see cref="BaseTemplate"/> instance attached to the <see cref="EditorContext"/> object.
        /// </summary>
        private void InitializeEntities()
        {
            // The handlers are attached before the initial view models are built. A change made to
            // the model while they are being built is therefore still mirrored on the canvas.
            ((INotifyCollectionChanged)BaseTemplate.Elements).CollectionChanged += ElementsCollectionChanged;
            ((INotifyCollectionChanged)BaseTemplate.Bindings).CollectionChanged += BindingsCollectionChanged;

            // The Elements and Bindings setters replace the whole collections and raise property
            // changes, so the canvas rebinds to the new instances instead of receiving item
            // events.
            Elements = ElementsGenerate(BaseTemplate.Elements);
            Bindings = BindingsGenerate(BaseTemplate.Bindings);
        }

        /// <summary>
        /// Triggered when the element collection of an <see cref="BaseTemplate"/> instance changes.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Arguments from the event.</param>
        private void ElementsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored onto the canvas. Replace, Move and Reset on the
            // model's Elements collection throw NotSupportedException, so callers must change the
            // collection one item at a time.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    TryAddElements(e.NewItems.OfType<Element>());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    TryDeleteElements(e.OldItems.OfType<Element>());
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Generates the viewmodels for the element collection of an <see cref="BaseTemplate"/> instance.
        /// </summary>
        /// <param name="enumerable">Enumerable elements collection.</param>
        /// <returns>Item representing the view model collection.</returns>
        private ObservableCollection<GraphObject> ElementsGenerate(IEnumerable<Element> enumerable)
        {
            ObservableCollection<GraphObject> collection = new ObservableCollection<GraphObject>();
            // Elements for which no provider produces a view model are skipped without notice, so
            // the canvas may show fewer items than the model holds.
            foreach (GraphObject viewModel in enumerable.Select(element => Factories.RegisterViewModel(element)).Where(viewModel => viewModel != null))
            {
                collection.Add(viewModel);
            }

            return collection;
        }

        /// <summary>
        /// Retrieves a command to be executed for when a new BaseTemplate.EntityBase object is desired.
        /// </summary>
        /// <param name="sender">The <see cref="DesignServices"/> object triggering the operation, normally using drag drop.</param>
        /// <param name="args">Additional arguments regarding the creation of the element.</param>
        /// <param name="position">The desired position for the new object.</param>
        /// <returns>Parameter <see cref="CreateElement"/> object.</returns>
        protected virtual UserCommand GetCreationCommand(object sender, NewEntityArguments args, Position position)
        {
            // Only GraphicDesign senders can be created here. Any other sender yields a null
            // command, which is still passed to Execute.
            GraphicDesign design = sender as GraphicDesign;
            if (design == null)
            {
                return null;
            }

            // A missing argument object gives a null Identifier, which leaves the naming to the
            // service command.
            CreateElement createElement = new CreateElement
            {
                Identifier = args == null ? null : args.Identifier,
                Type = design.Type.FullName,
                Position = position
            };
            return createElement;
        }

        /// <summary>
        /// Element constructor used for the positioning of an element at the same time as a DnD operation takes place.
        /// </summary>
        /// <param name="sender">The object triggering the request for the element.</param>
        /// <param name="type">Base type of the object.</param>
        /// <param name="position">Offset position where the element should be positioned.</param>
        /// <param name="etymon">A suggested persistance identifier to be used in the shown interface.</param>
        protected virtual void CreateElement(object sender, Type type, Position position, string etymon)
        {
            // Position and sender are kept in fields because LoadElementCreateDialog runs later as
            // a callback and needs them to build the dialog arguments.
            this.elementPosition = position;
            this.baseTemplate = sender;
            // Holding Shift alone skips the custom creation dialog even for types that support
            // one. With the default HasCustomCreationArguments, which returns false, every type
            // takes this shortcut.
            if (Keyboard.Modifiers == ModifierKeys.Shift || !HasCustomCreationArguments(type))
            {
                Context.ViewFrame.LockUnlock(new FrameContentLock());
                Context.Execute(GetCreationCommand(sender, null, position), ElementCreateResult);
            }
            else
            {
				if (type.Name == "Equipment" || type.Name == "EquipmentParameter" || type.Name == "EquipmentGroupofMessages")
				{
					NewEntityArguments entityViewModel = new NewEntityArguments(Context, position, (IModalDialogFeedback)null, sender);
					entityViewModel.Identifier = string.Empty;
					return;
				}

				BaseTemplate baseTemplate = sender as BaseTemplate;
				string identifier = string.Empty;
				if (baseTemplate != null)
				{
					identifier = baseTemplate.Identifier;
				}
				// A unique identifier is requested from the service first. The creation dialog
				// opens only once that call has succeeded, pre-filled with the returned
				// identifier.
				Context.Execute(new GetUniqueElementIdentifier() { Identifier = identifier }, LoadElementCreateDialog);
            }
        }

        /// <summary>
        /// Method to create an element through the command.
        /// </summary>
        /// <param name="sender">Element to be created.</param>
        /// <param name="entityViewModel">Arguments for the new element.</param>
        /// <param name="position">Position where the element was created over the draw surface.</param>
        public void CreateEntity(object sender, NewEntityArguments entityViewModel, Position position)
        {
            Context.ViewFrame.LockUnlock(new FrameContentLock());
            Context.Execute(GetCreationCommand(sender, entityViewModel, position), ElementCreateResult, entityViewModel);
        }

        /// <summary>
        /// Forwarder method to allow the graph to react to new elements being instantiated when supporting a rich model.
        /// </summary>
        /// <param name="baseTemplate">Object to evaluate in support of element creation in the graph.</param>
        /// <param name="position">Position where the element was created over the draw surface.</param>
        public virtual void ElementTryCreate(BaseTemplate baseTemplate, Position position)
        {
        }

        /// <summary>
        /// Method to evaluate the result of an element creation operation over the current drawing surface.
        /// </summary>
        /// <param name="invocation">Result of the request.</param>
        /// <param name="parameters">The original parameters supplied to the serverside command.</param>
        protected void ElementCreateResult(ServiceInvocation invocation, params object[] parameters)
        {
            // The dialog arguments exist only when creation came through the dialog in
            // CreateEntity. The shortcut path in CreateElement passes none, so failures there are
            // shown in an error box instead.
            NewEntityArguments entityViewmodel = parameters != null && parameters.Length > 0 && parameters[0] != null ? parameters[0] as NewEntityArguments : null;
            var result = invocation.Result as ResultObject<Element>;
            if (invocation.Result != null && invocation.Result.IsSuccess && result != null)
            {
                // The element is added directly from the result. Selection and rename are queued
                // at background priority so they run after the view model has been rendered.
                this.TryAddElements(new List<Element> { result.Result });
                DispatchHelper.DispatcherQueueBackground(() =>
                {
                    GraphObject viewModel = Factories.GetEntityViewModel(result.Result);
                    if (viewModel != null)
                    {
                        viewModel.IsSelected = true;
                        OnSingleObjectCreated(viewModel);
                    }

                    if (entityViewmodel != null)
                    {
                        entityViewmodel.CloseDialog();
                    }
                });
            }
            else
            {
                // A null Result with no dialog does nothing. With a dialog it just closes it, and
                // no error is shown.
                if (invocation.Result != null)
                {
                    if (entityViewmodel != null)
                    {
                        entityViewmodel.HasError = true;
                        entityViewmodel.ErrorMessage = invocation.Result.ReasonForFailure;
                    }
                    else
                    {
                        TemplatizationContext.Error(this, TextResources.LabelError, invocation.Result.ReasonForFailure);
                    }
                }
                else if (entityViewmodel != null)
                {
                    entityViewmodel.CloseDialog();
                }
            }

            // The frame lock taken before Execute is always released here, on success and on
            // failure alike.
            Context.ViewFrame.LockUnlock(null);
        }

        /// <summary>
        /// Tries to add a new <see cref="GraphElementViewModel"/> object.
        /// </summary>
        /// <param name="item">Viewmodel object to be added.</param>
        internal void TryAddElement(GraphObject item)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.AddElement(item); });
        }

        /// <summary>
        /// Adds a new <see cref="GraphElementViewModel"/> object.
        /// </summary>
        /// <param name="item">Viewmodel object to be added.</param>
        private void AddElement(GraphObject item)
        {
            this.Elements.Add(item);
        }

        /// <summary>
        /// Tries to add new <see cref="Element"/> objects.
        /// </summary>
        /// <param name="newElements">Enumerable new elements to be added.</param>
        internal void TryAddElements(IEnumerable<Element> newElements)
        {
            // View models are built on the calling thread, and only the collection insert is
            // marshalled to the UI dispatcher, because the canvas binds to Elements.
            ObservableCollection<GraphObject> newCollection = ElementsGenerate(newElements);
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.AddElements(newCollection); });
        }

        /// <summary>
        /// Adds new <see cref="GraphElementViewModel"/> objects.
        /// </summary>
        /// <param name="newElements">Enumerable new elements to be added.</param>
        private void AddElements(IEnumerable<GraphObject> newElements)
        {
            foreach (GraphObject viewModel in newElements)
            {
                this.AddElement(viewModel);
            }

            // Post actions are queued at Render priority so they run after the new nodes have been
            // laid out. Nothing is queued when the batch is empty.
            if (newElements.Count() > 0)
            {
                ((YDefaultGraphBinder)Binder).BaseGraph.Dispatcher.BeginInvoke(
                 System.Windows.Threading.DispatcherPriority.Render,
                 (Action)(() => { this.OnElementsRendered(newElements); }));
            }
        }

        /// <summary>
        /// Method to evaluate if a creation operation is to be handled by a single form or the Shift key was pressed for a more verbose form.
        /// </summary>
        /// <param name="type">Type being created as defined by the model.</param>
        /// <returns>Returns true for the creation method to be used is an extended options document.</returns>
        protected virtual bool HasCustomCreationArguments(Type type)
        {
            return false;
        }

        /// <summary>
        /// Clones selected elements.
        /// </summary>
        /// <param name="e">Event arguments holding relevant information for the clone operation.</param>
        protected void Clone(DropGraphEventArgs e)
        {
            var data = e.DragEventArgs.Data.GetData(typeof(NodeDragContext));
            if (data is NodeDragContext && e.Data != null)
            {
                var elements = e.Data as List<object>;
                var target = e.TargetData as IGraphicalPosition;
                if (elements != null && elements.Count > 0 && target != null)
                {
                    if (e.OldGraphTargetPosition != null)
                    {
                        if (e.DropGraphKnowPosition != null)
                        {
                            // The clone is placed relative to the top-left corner of the
                            // selection. The target position is the target's position minus that
                            // corner, which gives the shift applied to all clones.
                            var corner = Helper.GetLeftCorner(elements.OfType<GraphElementViewModel>());
                            var targetPosition = Helper.Subtraction(target.GraphicalPosition, corner);
                            Context.Clone(
                                elements.OfType<GraphElementViewModel>().Select(g => g.Model).Cast<object>().ToList(),
                                Helper.ToPosition(e.DropGraphKnowPosition.Value),
                                targetPosition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a selection.
        /// </summary>
        /// <param name="e">Drop event arguments.</param>
        protected static void Move(DropGraphEventArgs e)
        {
            var data = e.DragEventArgs.Data.GetData(typeof(NodeDragContext));
            if (data is NodeDragContext && e.Data != null)
            {
                var elements = e.Data as List<object>;
                if (elements != null)
                {
                    if (e.OldGraphTargetPosition != null)
                    {
                        if (e.DropGraphKnowPosition != null)
                        {
                            // Only the dragged target itself or elements that can be aligned are
                            // moved, so auto-positioned or deferred elements keep their place.
                            IEnumerable<GraphElementViewModel> allowed = elements.OfType<GraphElementViewModel>().Where(i => i.Equals(e.TargetData) || CanBeAligned(i.Model));
                            foreach (var item in allowed)
                            {
                                // Each element keeps its offset from the dragged target. For
                                // example, the target was at 100,100, an item at 130,120 and the
                                // drop at 200,200: the offset is -30,-20, so the item moves to
                                // 230,220. The target itself uses an offset of 0.
                                var offsetx = item.Equals(e.TargetData) ? 0 : e.OldGraphTargetPosition.Value.X - item.GraphicalPosition.X;
                                var offsety = item.Equals(e.TargetData) ? 0 : e.OldGraphTargetPosition.Value.Y - item.GraphicalPosition.Y;
                                Move(item, new Point(e.DropGraphKnowPosition.Value.X - offsetx, e.DropGraphKnowPosition.Value.Y - offsety));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves an element and updates the change.
        /// </summary>
        /// <param name="element">Element to move.</param>
        /// <param name="position">New position.</param>
        public static void Move(IGraphicalPosition element, Point position)
        {
            element.GraphicalPosition = new Point(position.X, position.Y);
            element.UpdateGraphicalPosition();
        }

        /// <summary>
        /// Tries to delete a collection of <see cref="Element"/> objects.
        /// </summary>
        /// <param name="oldElements">Enumerable old elements to be deleted.</param>
        internal void TryDeleteElements(IEnumerable<Element> oldElements)
        {
            IEnumerable<GraphObject> oldCollection = Factories.GetEntitiesViewModel(oldElements);
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.DeleteElements(oldCollection); });
        }

        /// <summary>
        /// Deletes a collection of <see cref="GraphElementViewModel"/> objects.
        /// </summary>
        /// <param name="oldElements">Enumerable olde elements to be deleted.</param>
        private void DeleteElements(IEnumerable<GraphObject> oldElements)
        {
            foreach (GraphObject viewModel in oldElements)
            {
                this.DeleteElement(viewModel);
            }

            ((YDefaultGraphBinder)this.Binder).BaseGraph.Focus();  // Get the focus out of the deleted item
        }

        /// <summary>
        /// Tries to delete a <see cref="GraphElementViewModel"/> object.
        /// </summary>
        /// <param name="item">Viewmodel object to be deleted.</param>
        internal void TryDeleteElement(GraphObject item)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.DeleteElement(item); });
        }

        /// <summary>
        /// Deletes a <see cref="GraphElementViewModel"/> object.
        /// </summary>
        /// <param name="item">Viewmodel object to be deleted.</param>
        private void DeleteElement(GraphObject item)
        {
            if (item == null)
            {
                return;
            }

            // The view model is removed from the canvas, then from the factory cache, and only
            // then disposed. Disposing it earlier would leave a disposed item bound to the view.
            this.Elements.Remove(item);
            this.UnregisterObject(item);  // Unregister from the cache memory.
            item.Dispose();
        }

        /// <summary>
        /// Unregisters a viewmodel from the cache.
        /// </summary>
        /// <param name="item">Viewmodel object to be unregistered.</param>
        internal void UnregisterObject(GraphObject item)
        {
            Factories.UnregisterViewModel(item);
        }

        /// <summary>
        /// Defines specific actions to be taken for when a single viewmodel object has been created by the graph.
        /// </summary>
        /// <param name="item">Viewmodel object which has been created.</param>
        internal void OnSingleObjectCreated(object item)
        {
            GraphElementViewModel singleItem = item as GraphElementViewModel;
            if (singleItem != null)
            {
                singleItem.Rename();
            }
        }

        /// <summary>
        /// Triggered when the binding collection for the <see cref="BaseTemplate"/> instance changes.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Arguments from the event.</param>
        private void BindingsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Bindings follow the same rule as elements: only Add and Remove are accepted, and any
            // other collection action throws.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Bindings coming from the model are added with fromIncompletes set to false,
                    // so no connection update is queued for them.
                    this.TryAddBindings(e.NewItems.OfType<Binding>(), false);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    this.TryDeleteBindings(e.OldItems.OfType<Binding>());
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Generates the viewmodels for the binding collection of an <see cref="BaseTemplate"/> instance.
        /// </summary>
        /// <param name="newBindings">Enumerable, new binding elements.</param>
        /// <returns>Item representing the <see cref="GraphBindingViewModel"/> collection.</returns>
        private ObservableCollection<IGraphBinding> BindingsGenerate(IEnumerable<Binding> newBindings)
        {
            ObservableCollection<IGraphBinding> bindings = new ObservableCollection<IGraphBinding>();
            // The result is cast to GraphBindingViewModel before the null filter runs. A provider
            // that returns another IGraphBinding type throws InvalidCastException here, while null
            // still passes and is filtered out.
            foreach (GraphBindingViewModel viewModel in newBindings.Select(element => (GraphBindingViewModel)Factories.RegisterBindingViewModel(element)).Where(viewModel => viewModel != null))
            {
                bindings.Add(viewModel);
            }

            return bindings;
        }

        /// <summary>
        /// Adds a new <see cref="GraphBindingViewModel"/> object.
        /// </summary>
        /// <param name="binding">Object to be added.</param>
        /// <param name="isDummy">Boolean flag for the binding to be added is a dummy binding, or not.</param>
        private void AddBinding(IGraphBinding binding, bool isDummy = false)
        {
            Bindings.Add(binding);

            var viewModel = binding as GraphBindingViewModel;
            if (viewModel != null)
            {
                Context.Editor.BindingAdded((Binding)viewModel.Model);
            }

            // No further deletion is needed from here on, in case of a dummy binding.
            if (isDummy)
            {
                return;
            }

            // ToList takes a snapshot first because DeleteBinding removes items from Bindings
            // while the loop runs. Enumerating the live collection would throw.
            var completes = Bindings.OfType<GraphDummyBindingViewModel>().ToList();
            // The cast assumes every non-dummy binding that reaches this point is a
            // GraphBindingViewModel. Any other IGraphBinding passed with isDummy false would throw
            // InvalidCastException here.
            foreach (var complete in completes.Where(dummy => dummy.IsDummyOf((GraphBindingViewModel)binding)))
            {
                this.DeleteBinding(complete);
            }
        }

        /// <summary>
        /// Tries to add a collection of new <see cref="Binding"/> objects.
        /// </summary>
        /// <param name="newBindings">New binding objects to be added.</param>
        /// <param name="fromIncompletes">Boolean flag for the bindings to be added regarded have ports as endings.</param>
        internal void TryAddBindings(IEnumerable<Binding> newBindings, bool fromIncompletes = false)
        {
            ObservableCollection<IGraphBinding> newCollection = this.BindingsGenerate(newBindings);
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.AddBindings(newCollection, fromIncompletes); });
        }

        /// <summary>
        /// Adds a collection of new <see cref="GraphBindingViewModel"/> objects.
        /// </summary>
        /// <param name="newBindings">New binding objects to be added.</param>
        /// <param name="fromIncompletes">Boolean flag for the bindings to be added regarded have ports as endings.</param>
        private void AddBindings(IEnumerable<IGraphBinding> newBindings, bool fromIncompletes)
        {
            foreach (IGraphBinding binding in newBindings)
            {
                this.AddBinding(binding);
            }

            if (fromIncompletes)
            {
                UpdateConnections(newBindings);
            }

            // Same as for elements: post actions for bindings wait for the Render pass and are
            // skipped for an empty batch.
            if (newBindings.Count() > 0)
            {
                ((YDefaultGraphBinder)this.Binder).BaseGraph.Dispatcher.BeginInvoke(
                 System.Windows.Threading.DispatcherPriority.Render,
                 (Action)(() => { this.OnBindingsRendered(newBindings); }));
            }
        }

        /// <summary>
        /// Generates extra links on the graph after the bindings have been rendered.
        /// </summary>
        /// <param name="bindings">Bindings which have been rendered.</param>
        private void OnBindingsRendered(IEnumerable<IGraphBinding> bindings)
        {
            Binder.ExecutePostActions(bindings.OfType<GraphObject>());
        }

        /// <summary>
        /// Generates extra links on the graph after elements have been rendered.
        /// </summary>
        /// <param name="elements">Elements which have been rendered.</param>
        private void OnElementsRendered(IEnumerable<GraphObject> elements)
        {
            Binder.ExecutePostActions(elements.OfType<GraphObject>(), true);
        }

        /// <summary>
        /// This is being used to update the currently defined connections on the Graph, while keeping the current gragh layout untouched.
        /// </summary>
        /// <param name="newBindings">Bindings which have been rendered.</param>
        internal void UpdateConnections(IEnumerable<IGraphBinding> newBindings)
        {
            // Deferring the update to Render priority lets the new edges exist on the canvas
            // before their connections are recomputed, so the current layout stays in place.
            Application.Current.Dispatcher.BeginInvoke(
                   System.Windows.Threading.DispatcherPriority.Render,
                   (Action)(() => { this.Binder.UpdateConnections(newBindings); }));
        }

        /// <summary>
        /// Tries to delete <see cref="IGraphBinding"/> objects.
        /// </summary>
        /// <param name="oldBindings">Binding object to be deleted.</param>
        internal void TryDeleteBindings(IEnumerable<Binding> oldBindings)
        {
            IEnumerable<IGraphBinding> oldCollection = Factories.GetBindingsViewModel(oldBindings);
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.DeleteBindings(oldCollection); });
        }

        /// <summary>
        /// Tries to delete <see cref="IGraphBinding"/> objects.
        /// </summary>
        /// <param name="oldBindings">Binding object to be deleted.</param>
        internal void TryDeleteBindings(IEnumerable<IGraphBinding> oldBindings)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.DeleteBindings(oldBindings); });
        }

        /// <summary>
        /// Deletes the viewmodels corresponding to the names provided.
        /// </summary>
        /// <param name="oldBindings">Binding object to be deleted.</param>
        private void DeleteBindings(IEnumerable<IGraphBinding> oldBindings)
        {
            foreach (IGraphBinding binding in oldBindings)
            {
                this.DeleteBinding(binding);
            }
        }

        /// <summary>
        /// Deletes a <see cref="GraphBindingViewModel"/> object.
        /// </summary>
        /// <param name="binding">Binding object to be deleted.</param>
        /// <param name="keepInMemory">Boolean flag for the model is to be kept in memory in any available cache container.</param>
        internal void DeleteBinding(IGraphBinding binding, bool keepInMemory = false)
        {
            // The view model is unregistered from the factory cache before it leaves Bindings.
            // With keepInMemory set to true, Rebind keeps the cached model so that it can be
            // registered again right away.
            Factories.UnregisterBindingViewModel(binding, keepInMemory); // Unregister from cache memory.
            Bindings.Remove(binding);

            var viewModel = binding as GraphBindingViewModel;
            if (viewModel != null)
            {
                Context.Editor.BindingDeleted((Binding)viewModel.Model);
                viewModel.Dispose();
            }
        }

        /// <summary>
        /// Deletes a <see cref="GraphBindingViewModel"/> object, driven by direct user interaction.
        /// </summary>
        /// <param name="e">Object with the arguments which result from the user request.</param>
        protected virtual void InteractionDeleteBinding(DeleteEdgeEventArgs e)
        {
            var target = e.EdgeContext as GraphBindingViewModel;
            if (target == null)
            {
                return;
            }

            Context.Execute(new DeleteBinding { Target = target.Model });
            e.Handled = true;
        }

        /// <summary>
        /// Creates a dummy <see cref="GraphBindingViewModel"/> object which can be further used for subsequent creation operations of a new <see cref="BaseTemplate"/> object.
        /// </summary>
        /// <param name="e">Object with the arguments which result from the user request.</param>
        private void CreateDummyEdge(CreateEdgeEventArgs e)
        {
            // The array mixes the event arguments and their Source. Only element zero is read
            // back, so underlyingArgs is null only when e itself is null.
            var args = new[] { e, e.Source };
            var underlyingArgs = args[0] as CreateEdgeEventArgs;
            try
            {
                if (underlyingArgs == null)
                {
                    return;
                }

                // The dummy edge is added before the server call so the user sees the link at
                // once. It is removed again if the call fails or throws ArgumentException, and it
                // is replaced when the real binding arrives through AddBinding.
                IGraphBinding dummyBinding = underlyingArgs.DummyContext != null ? (IGraphBinding)underlyingArgs.DummyContext : null;
                if (dummyBinding != null)
                {
                    // Passing true stops AddBinding from searching for dummies to remove, since
                    // the edge being added is itself a dummy.
                    this.AddBinding(dummyBinding, true);
                }

                IBindable source, destination;
                GetFixFlow(underlyingArgs, out source, out destination);
                // The callback only undoes the dummy on failure. On success the real binding
                // reaches the canvas through the model's Bindings collection, and AddBinding then
                // removes the matching dummy.
                Context.Editor.AggregateViewModel.CreateBinding(source, destination, BindingType.TypeA, (invocation, component) =>
                {
                    if (invocation.Result == null || !invocation.Result.IsSuccess)
                    {
                        if (dummyBinding != null)
                        {
                            this.DeleteBinding(dummyBinding);
                        }
                    }
                });
            }
            catch (ArgumentException)
            {
                if (underlyingArgs != null && underlyingArgs.DummyContext != null)
                {
                    this.DeleteBinding((IGraphBinding)underlyingArgs.DummyContext);
                }
            }
        }

        /// <summary>
        /// This defines the actual flow for the binding operation.  Some graph controls allow the creation of links which are not in line with the directions defined by a type of binding.  This allows for automatic reversing of the ends of the connection to allow such creations.
        /// </summary>
        /// <param name="args">Object with the source and targets for the links to be created.</param>
        /// <param name="source">Returned source needed for the link definition.</param>
        /// <param name="destination">Returned destination needed for the link definition.</param>
        private static void GetFixFlow(CreateEdgeEventArgs args, out IBindable source, out IBindable destination)
        {
            // Both ends are cast straight to DefaultPort, so an edge whose data endpoints are not
            // ports throws InvalidCastException here. CreateDummyEdge catches only
            // ArgumentException, so this exception is not handled there.
            var tempSource = (DefaultPort)args.DataSource;
            var tempDestination = (DefaultPort)args.DataTarget;

            var modelSource = (IBindable)((JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewModel)tempSource.LogicalOwner).Model;
            var modelDestination = (IBindable)((JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewModel)tempDestination.LogicalOwner).Model;

            // Input arguments are special...
            if (tempSource is PortInputArgument && tempDestination is PortOutputArgument)
            {
                source = modelDestination;
                destination = modelSource;
            }
            else
            {
                // Exposed interface ports are special...
                if (IsExposedInterfacePort(modelSource, modelDestination))
                {
                    // Exposing same as in the interface.
                    if (CheckDirection(modelSource, modelDestination, DirectionType.Output, DirectionType.Input))
                    {
                        source = modelSource;
                        destination = modelDestination;
                    }
                    else if (CheckDirection(modelSource, modelDestination, DirectionType.Input, DirectionType.Output))
                    {
                        // Exposing as inner member... flow is reversed.
                        source = modelDestination;
                        destination = modelSource;
                    }
                    else
                    {
                        // Cross link - don't mind the inversion.
                        destination = modelDestination;
                        source = modelSource;
                    }
                }
                else
                {
                    destination = modelDestination;
                    source = modelSource;
                }
            }
        }

        /// <summary>
        /// Compares the underlying directions of two bindable objects.
        /// </summary>
        /// <param name="tempSource">Suggested source for a binding operation.</param>
        /// <param name="tempDestination">Suggested destination for a binding operation.</param>
        /// <param name="sourceDirection">Expected direction for the source parameter.</param>
        /// <param name="destinationDirection">Expected direction for the destination parameter.</param>
        /// <returns>Returns true if source and destination are bindable along the direction specified.</returns>
        private static bool CheckDirection(IBindable tempSource, IBindable tempDestination, DirectionType sourceDirection, DirectionType destinationDirection)
        {
            return tempSource.Direction == sourceDirection && tempDestination.Direction == destinationDirection;
        }

        /// <summary>
        /// Determines if the source and destination are a pair of exposed interfaces.
        /// </summary>
        /// <param name="tempSource">Suggested source for a binding operation.</param>
        /// <param name="tempDestination">Suggested destination for a binding operation.</param>
        /// <returns>Returns true if both are exposed interfaces.</returns>
        private static bool IsExposedInterfacePort(IBindable tempSource, IBindable tempDestination)
        {
            return tempSource is ExposedPort && tempDestination is ExposedPort && ((ExposedPort)tempSource).Interface != null && ((ExposedPort)tempDestination).Interface != null;
        }

        /// <summary>
        /// Determines if a suggested links can be created at the time the user is dragging a new link over the drawing surface/graph.
        /// </summary>
        /// <param name="e">Information related to a request to create a link on the drawing surface/graph.</param>
        private void CanCreateBinding(CanCreateEdgeEventArgs e)
        {
            // For an input-argument port the owner is checked as a binding target. For any other
            // port it is checked as a source together with that port. Cancel is the inverse of
            // that answer.
            e.Cancel = e.SourcePort.PortContext is PortInputArgument ? !Context.AggregateViewModel.CanCreateBindingTo(new GraphBindingCreationArgs(null, (GraphObject)((DefaultPort)e.DataSource).LogicalOwner, null, null)) : !Context.AggregateViewModel.CanCreateBindingFrom(new GraphBindingCreationArgs((GraphObject)((DefaultPort)e.DataSource).LogicalOwner, null, (DefaultPort)e.SourcePort.DataContext, null));
        }

        /// <summary>
        /// Removes relocates links.
        /// </summary>
        /// <param name="sender">The object making the request.</param>
        internal virtual void Rebind(GraphBindingViewModel sender)
        {
            if (sender.Binding != null && sender.Destination != null && sender.Source != null)
            {
                // The null checks are repeated inside the marshalled action because the action may
                // run later on the UI thread, when Binding may already be gone.
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    Binding binding = sender.Binding;
                    if (binding != null)
                    {
                        // The old view model is removed while its model stays cached.
                        // TryAddBindings then builds a fresh view model for the same Binding, so
                        // the edge is redrawn between its current ends.
                        this.DeleteBinding(sender, true);
                        this.TryAddBindings(new List<Binding> { binding }, false);
                    }
                });
            }
        }

        #region IGraph implementation

        /// <summary>
        /// This method is meant to prepare the editor for a series of changes on the graph.  When new links and new elements are created and added, this will wait for a latter resume call before updating itself and react to such changes.
        /// </summary>
        /// <param name="membersAffected">Boolean flag for the collection changes are to affect or not the graph.</param>
        public void PauseLayout(bool membersAffected)
        {
            // The flag is the inverse of the argument, so passing false marks the collection
            // adapter as disabled until ResumeLayout resets it to false. Both model collection
            // handlers are detached here, so adds and removes made while paused never reach the
            // canvas through ElementsCollectionChanged or BindingsCollectionChanged.
            CollectionAdapterDisabled = !membersAffected;
            ((INotifyCollectionChanged)BaseTemplate.Elements).CollectionChanged -= ElementsCollectionChanged;
            ((INotifyCollectionChanged)BaseTemplate.Bindings).CollectionChanged -= BindingsCollectionChanged;
            // The binder is paused after the handlers are detached. The model collections stop
            // feeding the canvas before the binder stops updating its layout.
            Binder.PauseLayout();
        }

        /// <summary>
        /// Restores the observation of collection so that modifications for the collection are updated in the graph.
        /// </summary>
        public void ResumeLayout()
        {
            CollectionAdapterDisabled = false;
            // Re-attaching uses +=, so every ResumeLayout must follow exactly one PauseLayout. Two
            // resumes in a row would subscribe each handler twice and add every view model twice.
            ((INotifyCollectionChanged)BaseTemplate.Elements).CollectionChanged += ElementsCollectionChanged;
            ((INotifyCollectionChanged)BaseTemplate.Bindings).CollectionChanged += BindingsCollectionChanged;
            Binder.ResumeLayout();
        }

        /// <summary>
        /// Method that receives requests from the rest of the application for requests towards the graph.
        /// </summary>
        /// <param name="e">Arguments for the event which fired the request.</param>
        public void ExternalRequest(DropGraphEventArgs e)
        {
            // Dragging nodes that are already on the canvas means a clone when Control is held and
            // a move otherwise. Both return before any provider handling and before
            // DragDropService.Clean runs.
            var data = e.DragEventArgs.Data.GetData(typeof(NodeDragContext));
            if (data is NodeDragContext && e.Data != null)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.Clone(e);
                }
                else
                {
                    Move(e);
                }

                return;
            }

            // Data from outside the canvas is resolved here. A payload that cannot be resolved
            // returns early, also without cleaning the drag service.
            object data2 = Helper.GetData(Frame, e.DragEventArgs.Data);
            if (data2 == null)
            {
                return;
            }

            var baseTemplateProvider = data2 as IBaseTemplateProvider;
            // The known graph position is preferred when present; otherwise the raw drop position
            // is used.
            var point = e.DropGraphKnowPosition ?? e.DropGraphPosition;

            if (baseTemplateProvider != null)
            {
                // Interfaces are created with their PortA value as the suggested name, and other
                // templates with their Identifier. GetTargetBaseTemplate is called once for each
                // use.
                CreateElement(baseTemplateProvider.GetTargetBaseTemplate(), baseTemplateProvider.GetTargetBaseTemplate().GetType(), new Position { X = point.X, Y = point.Y }, baseTemplateProvider.GetTargetBaseTemplate() is Interface ? ((Interface)baseTemplateProvider.GetTargetBaseTemplate()).PortA : baseTemplateProvider.GetTargetBaseTemplate().Identifier);
            }

            // These checks are not exclusive. A payload that implements more than one provider
            // interface triggers each matching action.
            var childProvider = data2 as IExcludedElementProvider;
            if (childProvider != null)
            {
                Context.Execute(new JaldeMex.ProcessExpert.Templatization.Commands.UseElement {Target = childProvider.GetExcludedElement(), Position = new Position { X = point.X, Y = point.Y } });
            }

            var sidebarViewModel = data2 as ToolboxChildViewModel;
            if (sidebarViewModel != null)
            {
                this.CreateElement(sidebarViewModel.GraphicDesign, sidebarViewModel.GraphicDesign.Type, new Position { X = point.X, Y = point.Y }, sidebarViewModel.GraphicDesign.Name);
            }

            // Clean runs only at the end of an external drop. Node moves and clones return before
            // this line.
            DragDropService.Clean();
        }

        #endregion IGraph implementation

        /// <summary>
        /// Initializes the <see cref="Factories"/> property.
        /// </summary>
        private void InitializeFactories()
        {
            Factories = OnGenerateFactories();
            Factories.Providers.AddRange(OnGenerateObjectProviders());
        }

        /// <summary>
        /// Initializes a <see cref="GraphFactories"/> implementation.
        /// </summary>
        /// <returns>Returns a <see cref="GraphFactories"/> instance.</returns>
        protected virtual GraphFactories OnGenerateFactories()
        {
            return new GraphFactories(Context);
        }

        /// <summary>
        /// Initializes the <see cref="IViewModelProvider"/> collection.
        /// </summary>
        /// <returns>Returns an enumerable collection of <see cref="IViewModelProvider"/> objects.</returns>
        protected virtual List<IViewModelProvider> OnGenerateObjectProviders()
        {
            var providers = new List<IViewModelProvider>();
            // Only providers registered for this frame's exact content type and for the graph
            // extension context are used. Subclasses of the content type do not match.
            providers.AddRange(Context.Extensions.OfType<IViewModelProvider>().Where(e => e.Metadata.FrameContentType == Frame.Content.GetType() && e.Metadata.Context == GraphExtensionEditorObjectContext));
            return providers;
        }

        /// <summary>
        /// Initializes the <see cref="RelayCommand"/> related properties for the graph.
        /// </summary>
        private void InitializeCommands()
        {
            ExternalRequestCommand = new RelayCommand<DropGraphEventArgs>(ExternalRequest);
            CanCreateBindingCommand = new RelayCommand<CanCreateEdgeEventArgs>(CanCreateBinding);
            EdgeCreateCommand = new RelayCommand<CreateEdgeEventArgs>(CreateDummyEdge);
            DeleteEdgeCommand = new RelayCommand<DeleteEdgeEventArgs>(InteractionDeleteBinding);
            // The layout command is bound to FirstLayoutExecuted, so every layout notification is
            // passed to the editor as the first layout.
            LayoutExecutedCommand = new RelayCommand<LayoutExecutedEventArgs>(FirstLayoutExecuted);
            ClearSelectionCommand = new RelayCommand<ClearSelectionEventArgs>(ClearSelectionExecuted);
        }

        /// <summary>
        /// Forces the processing of the graph's layout, this is normally executed for after this editor object has been fully loaded.
        /// </summary>
        public virtual void OnEditorStartupCompleted()
        {
            this.Binder.UpdateGraph();
        }

        /// <summary>
        /// Receives the value for when the user has locked or unlocked an editor, which implies new security rules which need to be applied.
        /// </summary>
        public virtual void OnEditorModeChange()
        {
            this.Binder.OnEditorModeChange();
        }

        /// <summary>
        /// Instructs the DefaultGraphBinder to bring the element into sight.
        /// </summary>
        /// <param name="sender">Object to be used as a reference for the binder.</param>
        public virtual void BringElementIntoView(object sender)
        {
            GraphObject viewModel = sender as GraphObject;
            if (viewModel == null)
            {
                return;
            }

            // The element is brought into view by itself only when it is not already selected. The
            // binder then scrolls to it in either case.
            if (!viewModel.IsSelected)
            {
                viewModel.BringIntoView();
            }

            // Members are shown within their owning block and are not selected as a block.
            // Top-level objects are scrolled to and also selected as a block.
            GraphMemberViewModel child = sender as GraphMemberViewModel;
            if (child == null)
            {
                ((YDefaultGraphBinder)Binder).BringIntoView(viewModel, null, false);
                ((YDefaultGraphBinder)Binder).SelectBlock(viewModel);
            }
            else
            {
                ((YDefaultGraphBinder)Binder).BringIntoView(child.GraphBlock, child, false);
            }
        }

        /// <summary>
        /// Generates a binder reference to be used by this viewmodel.
        /// </summary>
        public void InitializeBinder()
        {
            Binder = OnGenerateBinder();
        }

        /// <summary>
        /// Notifies the <see cref="EditorViewModel"/> object that an element of type <see cref="BaseTemplate"/> has been selected in the graph.
        /// </summary>
        /// <param name="sender">The object which has been selected.</param>
        public void UpdatedSelectedObject(GraphObject sender)
        {
            Context.Editor.OnSelectionChanged(sender);
        }

        /// <summary>
        /// Retrieves the expected DragOver feedback string, when certain information is received.
        /// </summary>
        /// <param name="data">Object with the data received during the DragOver event of a drop operation.</param>
        /// <param name="feedback">Returned string, receiving the expected DragOver feedback .</param>
        /// <param name="design">Returned <see cref="GraphicDesign"/> regarding the item being performed the DragOver operation.</param>
        /// <returns>Returns a boolean flag with the result of the operation.</returns>
        public static bool GetDragInformation(object data, out string feedback, out GraphicDesign design)
        {
            var designProvider = data as IDesignedObject;
            // The design comes from an IDesignedObject payload, but toolbox items overwrite it.
            // When nothing matches, it is reset to null even if the payload provided one.
            design = designProvider != null ? designProvider.GraphicDesign : null;

            bool result;
            var baseTemplateProvider = data as IBaseTemplateProvider;
            if (baseTemplateProvider != null)
            {
                BaseTemplate baseTemplate = baseTemplateProvider.GetTargetBaseTemplate();
                feedback = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackBrowser, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, baseTemplate.Identifier, baseTemplate.Version));
                result = true;
            }
            else
            {
                var childProvider = data as IExcludedElementProvider;
                if (childProvider != null)
                {
                    feedback = string.Format(CultureInfo.CurrentCulture, Strings.MsgxDropExcludedElement, childProvider.GetExcludedElement().Identifier);
                    result = true;
                }
                else
                {
                    var sidebarViewModel = data as ToolboxChildViewModel;
                    if (sidebarViewModel != null)
                    {
                        feedback = string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackToolbox, sidebarViewModel.NameToShow);
                        design = sidebarViewModel.GraphicDesign;
                        result = true;
                    }
                    else
                    {
                        feedback = null;
                        design = null;
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves the current location for commands as a <see cref="Position"/> regarding the current zoom factor of the graph.
        /// </summary>
        /// <returns>Returns a new <see cref="Position"/> object with the current graph relative location of the mouse.</returns>
        public Position GetCommandLocation()
        {
            // Without a stored location a NaN position is returned, so callers must check for NaN
            // rather than for zero.
            if (!this.CommandsLocation.HasValue)
            {
                return Helper.NaNPosition;
            }

            // The stored location is converted to graph coordinates by the binder, so the result
            // follows the current zoom.
            return Helper.ToPosition(Binder.GetRelativePoint(this.CommandsLocation.Value));
        }

        /// <summary>
        /// Gets an enumerable collection fo <see cref="ICommand"/> objects which may be used by the related UI to display available commands, depending on the elements currently selected in the graph.
        /// </summary>
        /// <param name="sender">The <see cref="GraphObject"/> object making the request.</param>
        /// <returns>Returns an enumerable collection of <see cref="ICommand"/> objects.</returns>
        public IEnumerable<ICommand> GetCommands(GraphObject sender)
        {
            IEnumerable<ICommand> commands = null;

            var arcsSelected = Context.Editor.SelectionStack.OfType<IDeletableBindingViewModel>();
            // Exactly one selected element and no selected edges gives the single-object menu. Any
            // other selection, including one that is empty or has edges, gives the menu for the
            // whole selection, with the sender left out of the others.
            if (Context.Editor.SelectionStack.OfType<GraphElementViewModel>().Count() == 1 && !arcsSelected.Any())
            {
                commands = Frame.DomainObjectService.GetContextMenuCommands(sender.Model, sender, null);
            }
            else
            {
                commands = Frame.DomainObjectService.GetContextMenuCommandsForSelection(sender.Model, sender, ObservableViewModelBase.SelectedModelToViewModelMap(Context.Editor.SelectionStack.OfType<GraphElementViewModel>().Where(s => !s.Equals(sender))), null);
            }

            return commands;
        }

        /// <summary>
        /// Gets the selected objects which may be aligned.
        /// </summary>
        /// <param name="pointer">Returned first selected object which may be aligned.</param>
        /// <returns>Returns an enumerable collection of the selected objects which may be aligned.</returns>
        public IEnumerable<object> GetAllowedAlignmentElements(out object pointer)
        {
            // The pointer is the first alignable item in the selection stack, and it is also part
            // of the returned sequence. The returned sequence is deferred, so it reflects the
            // selection at the time it is enumerated.
            pointer = this.Context.Editor.SelectionStack.FirstOrDefault(n => CanBeAligned(n.Model));
            return this.Context.Editor.SelectionStack.Where(e => CanBeAligned(e.Model));
        }

        /// <summary>
        /// Determines if a model object may be aligned in the graph.
        /// </summary>
        /// <param name="sender">Model object to evaluate.</param>
        /// <returns>Returns true if the object is an element which is neither auto positioned nor deferred.</returns>
        public static bool CanBeAligned(object sender)
        {
            var model = sender as Element;
            // Only Element models qualify. Auto-positioned or deferred elements are excluded, so
            // any other model type always returns false.
            return model != null && !model.Position.Auto && !Helper.IsDeferred(model);
        }

        /// <summary>
        /// Executed for when the first layout operation has been executed and any  other needed updates from the graph have been made.
        /// </summary>
        /// <param name="parameter">Object holding arguments related to this event.</param>
        private void FirstLayoutExecuted(LayoutExecutedEventArgs parameter)
        {
            Context.Editor.FirstLayoutExecuted();
        }

        /// <summary>
        /// Method to clean the selection in the canvas.
        /// </summary>
        /// <param name="parameter">The commandbinding emitter.</param>
        private void ClearSelectionExecuted(ClearSelectionEventArgs parameter)
        {
            foreach (var item in Factories.GetEntitiesViewModel().Where(e => e != null && e.IsSelected))
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Clean managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ((YDefaultGraphBinder)Binder).Clean();

            // The handlers are detached so the model, which may outlive this editor, no longer
            // keeps it alive or sends it updates.
            ((INotifyCollectionChanged)BaseTemplate.Elements).CollectionChanged -= ElementsCollectionChanged;
            ((INotifyCollectionChanged)BaseTemplate.Bindings).CollectionChanged -= BindingsCollectionChanged;

            ExternalRequestCommand = null;
            EdgeCreateCommand = null;
            ClearSelectionCommand = null;
            DeleteEdgeCommand = null;
            LayoutExecutedCommand = null;

            // The factories are disposed before the view models. Elements and bindings are then
            // disposed directly, without going through DeleteElement or DeleteBinding.
            Factories.Dispose();
            foreach (var element in Elements)
            {
                element.Dispose();
            }

            foreach (GraphBindingViewModel element in this.Bindings.OfType<GraphBindingViewModel>())
            {
                element.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Loads and run the element creation dialog
        /// </summary>
        /// <param name="invocation">The service result.</param>
        /// <param name="param">Passed parameters.</param>
        private void LoadElementCreateDialog(CommandInvocation invocation, object[] param)
        {
            if (invocation != null && invocation.Result != null && invocation.Result.IsSuccess)
            {
                // The cast assumes that a successful GetUniqueElementIdentifier always returns
                // ResultObject<string>.
                var stringResultObject = (ResultObject<string>)(invocation).Result;
                var dialog = new NewEntityDialog { AssociatedTargets = new List<object> { this.Context.Editor.Original } };
                
                var newEntityViewModel = new NewEntityArguments(Context, elementPosition, dialog, this.baseTemplate) { Identifier = stringResultObject.Result};
                dialog.DataContext = newEntityViewModel;
                this.Context.ShowDialog(dialog);
            }
        }
    }
}
