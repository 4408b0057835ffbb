#define CODE_ANALYSIS

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Tree;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using System.Diagnostics.CodeAnalysis;
    using GraphExplorerControl;
    using GraphExplorerControl.Core.DefaultVVMBinder;
    using CommonResources;
    using CommonResources.Resources;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    // using JaldeMex.ProcessExpert.ClientEssentials.Commands.Action; (no such namespace; it would hide System.Action in Commands)
    using JaldeMex.ProcessExpert.DomainObject;

    /// <summary>
    /// Base class for explorer view models.
    /// </summary>
    public abstract class BaseExplorerViewModel : FrameContent, IMessagableViewModel, IDragHandler, IDragSource, IDropHandler, IDropTarget, IExplorerTreeViewModel, IGraphViewModel
    {
        private readonly ObservableCollection<IExplorerTreeItemViewModel> itemsSource;
        private bool islayoutSuspended;
        private List<IContextMenuCommand> graphCommands;
        private ObservableCollection<IGraphicalTool> tools;

        /// <summary>
        /// Gets or sets GraphCommands.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public List<IContextMenuCommand> GraphCommands
        {
            get
            {
                return this.graphCommands;
            }

            set
            {
                this.graphCommands = value; RaiseViewModelPropertyChanged("GraphCommands");
            }
        }

        /// <summary>
        /// Gets ItemsSource.
        /// </summary>
        public ObservableCollection<IExplorerTreeItemViewModel> ItemsSource
        {
            get
            {
                return this.itemsSource;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether layout is suspended or not.
        /// </summary>
        public bool IsLayoutSuspended
        {
            get
            {
                return this.islayoutSuspended;
            }

            set
            {
                this.islayoutSuspended = value;
                this.RaiseViewModelPropertyChanged(() => this.IsLayoutSuspended);
            }
        }

        /// <summary>
        /// Gets Tools.
        /// </summary>
        public ObservableCollection<IGraphicalTool> Tools
        {
            get
            {
                return this.tools;
            }

            private set
            {
                this.tools = value; RaiseViewModelPropertyChanged(() => this.Tools);
            }
        }

        /// <summary>
        /// Gets or sets the selected item in the explorer tree view.
        /// </summary>
        public object SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the selected items in the explorer tree view.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set from UI when user selects instances")]
        public System.Collections.IList SelectedItems { get; set; }

        /// <summary>
        /// Gets the InputCommand.
        /// </summary>
        public MultiItemsInputBindingCommand InputCommand { get; protected set; }

        /// <summary>
        /// Gets or sets GraphBinder.
        /// </summary>
        public IGraphBinder GraphBinder { get; set; }

        /// <summary>
        /// Gets the contextual menu commands
        /// </summary>
        public virtual IEnumerable<ICommand> Commands 
        {
            get 
            {
                // SelectedItems is set from the UI and is not initialized here, so this throws if
                // read before any selection is made.
                var selectedObjects = this.SelectedItems.OfType<IViewModel>().ToList();

                // Returns null for zero or one selected item, so this multi-selection menu is only
                // built for two or more.
                if (selectedObjects.Count <= 1)
                {
                    return null;
                }

                var firstSelectedObject = selectedObjects.FirstOrDefault();

                object firstSelectedModel = firstSelectedObject != null ? firstSelectedObject.Model : null;

                // The first selected item serves as the anchor for the menu, and the whole
                // selection is passed as a model-to-view-model map.
                return this.Owner.DomainObjectService.GetContextMenuCommandsForSelection(firstSelectedModel, firstSelectedObject, ObservableViewModelBase.SelectedModelToViewModelMap(selectedObjects.OfType<IViewModel>()));
            } 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseExplorerViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806", Justification = "OK")]
        protected BaseExplorerViewModel()
        {
            // Layout starts suspended and is only resumed in ClearLoadingInformation, once loading
            // has finished.
            this.IsLayoutSuspended = true;
            this.itemsSource = new ObservableCollection<IExplorerTreeItemViewModel>(); 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseExplorerViewModel"/> class. It also explicitly specifies
        /// an explorer root folder.
        /// </summary>
        /// <param name="explorerRoot">Explorer Root, here it is null target itself</param>
        [SuppressMessage("Microsoft.Usage", "CA1806", Justification = "Ok")]
        protected BaseExplorerViewModel(object explorerRoot)
            : this()
        {
            // Runs after the parameterless constructor, so the items collection already exists
            // when the root is set.
            this.SetFrameContentRoot(explorerRoot);
        }

        /// <summary>
        /// Initializes the components of the workspace.
        /// </summary>
        public override void InitializeComponents()
        {
            base.InitializeComponents();

            // Created here rather than in the constructor because it needs Owner, which is not
            // available until the components are initialized.
            this.InputCommand = new MultiItemsInputBindingCommand(this.Owner);

            // Starts empty; subclasses replace it through InitializeTools.
            this.Tools = new ObservableCollection<IGraphicalTool>();

            this.EnvironmentType = CommandInvokingEnvironments.Client;
        }

        /// <summary>
        /// Method that is called when a notification arrived
        /// </summary>
        /// <param name="message">The notification item based.</param>
        /// <exclude>Excluded</exclude>
        protected override void OnNotification(NotificationItemBase message)
        {
        }

        /// <summary>
        /// This is the method to be used by subclasses to initialize their tools.  This method
        /// replaces all existing tools, so be sure to only call it once for each time that you
        /// want to reset all the tools.
        /// </summary>
        protected void InitializeTools()
        {
            // Replaces the whole collection and raises a change, so the view rebinds instead of
            // receiving item-level changes.
            this.Tools = this.OnInitializeTools();
        }

        /// <summary>
        /// This method is meant to be overloaded by subclasses to initialize their tools.  Any
        /// tools in the collection returned by this function will be added to the toolbox.
        /// </summary>
        /// <returns>The tools for the toolbox.</returns>
        protected virtual ObservableCollection<IGraphicalTool> OnInitializeTools()
        {
            return new ObservableCollection<IGraphicalTool>();
        }

        /// <summary>
        /// Called when loading the data context has finished; schedules the clearing of the
        /// loading indicator.
        /// </summary>
        protected override void LoadDataContextFinished()
        {
            base.LoadDataContextFinished();

            // Post the clear of the loading information on the next dispatch cycle in order to
            // give the inheriting subclasses a chance to do follow-on initialization that will
            // keep the loading indicator up until that initialization is done.
            var dispatcher = Application.Current.Dispatcher;

            if (dispatcher != null)
            {
                // Background priority runs after work already queued at higher priority, including
                // subclass follow-up initialization. If there is no dispatcher, the loading
                // indicator and layout suspension stay as they are.
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(this.ClearLoadingInformation));
            }
        }

        /// <summary>
        /// This method is used to clear the loading information after all other mechanisms have resulted
        /// in a complete load of the explorer view.
        /// </summary>
        protected void ClearLoadingInformation()
        {

            // The toolbar is rebuilt before layout is resumed, so the commands are present on the
            // first layout pass.
            this.UpdateToolbar();
            this.LoadingIndicatorInformation = string.Empty;
            this.IsLayoutSuspended = false;
        }


        /// <summary>
        /// Gets the data object holding the dragged items
        /// </summary>
        /// <param name="dragDropInformation">The data object for the dragged object</param>
        /// <returns>DataObject</returns>
        public virtual System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // The drag payload is the whole current selection, keyed by the IEnumerable<object>
            // type, not the single item that was grabbed.
            return new System.Windows.DataObject(typeof(IEnumerable<object>), this.SelectedItems);
        }

        /// <summary>
        /// Validate if this drag handler can handle a particular IDragSource
        /// </summary>
        /// <param name="dragDropInformation">The IDragSource to validate</param>
        /// <returns>The drag status; dragging is always valid</returns>
        public virtual DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Any drag is allowed as a move to every drop position; subclasses restrict this by
            // overriding it.
            return new DragStatus() { DragDropValid = true, DropPosition = DragDropPosition.All, Effects = System.Windows.DragDropEffects.Move };
        }

        /// <summary>
        /// Checks that this drop handler can handle a IDragSource
        /// </summary>
        /// <param name="dragSource">The IDragSource to check</param>
        /// <returns>True indicates that the handler can handle the drag source, otherwise it is not</returns>
        public bool CanHandle(IDragSource dragSource)
        {
            // Every drag source is accepted; whether the drop is actually allowed is decided by
            // CanDrop.
            return true;
        }

        /// <summary>
        /// Bring target domain object to available view space
        /// </summary>
        /// <param name="sender">The instance of target domain object that we want to be brought into view</param>
        /// <param name="postAction">Action to perform after item was brought into view</param>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Supression is OK here")]
        public void BringIntoView(object sender, Action postAction)
        {
            ((DefaultGraphTreeBinder)this.GraphBinder).BringIntoView(sender, postAction);
        }

        /// <summary>
        /// Bring target domain object to available view space
        /// </summary>
        /// <param name="sender">The instance of target domain object that we want to be brought into view</param>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Supression is OK here")]
        public void BringIntoView(object sender)
        {
            // Goes through the interface, unlike the overload with a post action, which needs the
            // DefaultGraphTreeBinder cast.
            this.GraphBinder.BringIntoView(sender);
        }

        /// <summary>
        /// Expand target domain object to current as well as all children domain objects 
        /// with their views fit into the assigned area based on the configured increasing depth
        /// (children domain object will be rearranged appropriately based on their height)
        /// </summary>
        /// <param name="sender">The instance of target domain object</param>
        public void NodeExpand(object sender)
        {
            ((DefaultGraphTreeBinder)this.GraphBinder).NodeFitToSize(sender);
        }

        /// <summary>
        /// Perform drag & drop
        /// </summary>
        /// <param name="dragDropInformation">Information about drag & drop</param>
        public virtual void OnDrop(DragDropInformation dragDropInformation)
        {
        }

        /// <summary>
        /// Check the validity if dragging black is able to drop onto this drop handler
        /// </summary>
        /// <param name="dragDropInformation">Drag drop information</param>
        /// <returns>Valid status = false</returns>
        public virtual DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Drops are refused by default; a subclass has to override both this and OnDrop to
            // accept them.
            return new DragStatus() { DragDropValid = false };
        }
        /// <summary>
        /// Cleans up code.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {

            if (this.itemsSource != null)
            {
                // Every item must implement IDisposable, or the cast throws. The list is copied
                // first because disposing an item may change the collection.
                foreach (var item in this.itemsSource.Cast<IDisposable>().ToList())
                {
                    item.Dispose();
                }
            }

            var graphCommands = this.GraphCommands;
            if (graphCommands != null)
            {
                // Only commands that implement IDisposable are disposed; the others are just
                // released.
                foreach (var disposable in graphCommands.OfType<IDisposable>())
                {
                    disposable.Dispose();
                }

                // Goes through the setter, which also raises a property change so bindings drop
                // the old list.
                this.GraphCommands = null;
            }
        
            // The base cleanup runs last, after the items and commands that depend on it have been
            // released.
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Performs Windows layout calculations for this explorer view.
        /// </summary>
        public void DoLayout()
        {
            ((DefaultGraphTreeBinder)this.GraphBinder).DoLayout();
        }

        /// <summary>
        /// Updates the toolbar with task based commands
        /// </summary>
        internal void UpdateToolbar()
        {
            // Without an owner there is no domain object service, so the toolbar keeps its current
            // commands.
            if (this.Owner != null)
            {
                // Asks for the commands tagged for the toolbar; the list is materialized once here
                // instead of being enumerated lazily on every binding read.
                this.GraphCommands = this.Owner.DomainObjectService.GetCommandTriggersCommands(null, this, null, CommandTriggers.ToolbarTag, true).ToList();
            }
        }
    }
}
