using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Storage;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Provide member view model.
    /// </summary>
    public abstract class GraphMemberViewModel : GraphObject, IGraphChild, IGraphicalMember, IPortContainer, IContextualizedObject, IIdentifiable, IVisibility, IBindableObject
    {
        #region Fields

        /// <summary>
        /// Indicates if the member is filtered
        /// </summary>
        private bool isFiltered;

        /// <summary>
        /// The graph block.
        /// </summary>
        private readonly GraphBlockViewModel graphBlock;

        /// <summary>
        /// The graph parent.
        /// </summary>
        private readonly GraphObject graphParent;

        /// <summary>
        /// The is editing.
        /// </summary>
        private string isEditing;

        /// <summary>
        /// The error identifier.
        /// </summary>
        private string errorIdentifier;

        /// <summary>
        /// The left port.
        /// </summary>
        private PortTemplatization leftPort;

        /// <summary>
        /// The right port.
        /// </summary>
        private PortTemplatization rightPort;

        /// <summary>
        /// Indicates if the member allows filtering
        /// </summary>
        private bool allowFilter;

        /// <summary>
        /// The binding command.
        /// </summary>
        private RelayCommand<object> bindingCommand;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the model.
        /// </summary>
        public new Member Model
        {
            // The cast throws if the base model is not a Member, so every derived view model must
            // be built over a Member.
            get { return (Member)base.Model; }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            // Assumes the frame implements IContextProvider and carries a
            // BaseTemplateEditorContext; any other frame makes this cast throw.
            get { return (BaseTemplateEditorContext)((IContextProvider)this.Frame).ContextInfo; }
        }

        /// <summary>
        /// Gets Identifier.
        /// </summary>
        public virtual string Identifier
        {
            get { return this.Model?.Identifier; }
        }

        /// <summary>
        /// Gets Description.
        /// </summary>
        public virtual string Description
        {
            // Returns the identifier, not a separate description; subclasses such as pins override
            // this with real text.
            get { return this.Model?.Identifier; }
        }

        /// <summary>
        /// Gets Is Editing.
        /// </summary>
        [RaisePropertyChanged]
        public string IsEditing
        {
            get { return this.isEditing; }
            set
            {
                // The setter raises the change only when the text really differs, so bindings see
                // no redundant notifications.
                if (!(this.isEditing == value))
                {
                    this.isEditing = value;
                    RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// Gets Error Identifier.
        /// </summary>
        [RaisePropertyChanged]
        public string ErrorIdentifier
        {
            get { return this.errorIdentifier; }
            set
            {
                if (!(this.errorIdentifier == value))
                {
                    this.errorIdentifier = value;
                    RaiseViewModelPropertyChanged("ErrorIdentifier");
                }
            }
        }

        /// <summary>
        /// Gets the graph parent.
        /// </summary>
        public GraphObject GraphParent
        {
            get { return this.graphParent; }
        }

        /// <summary>
        /// Gets the graph block.
        /// </summary>
        public GraphBlockViewModel GraphBlock
        {
            get { return this.graphBlock; }
        }

        /// <summary>
        /// Gets the RIGHT connector group.
        /// </summary>
        public GraphConnectorGroupViewModel RightConnectorGroup { get; set; }

        /// <summary>
        /// Gets the LEFT connector group.
        /// </summary>
        public GraphConnectorGroupViewModel LeftConnectorGroup { get; set; }

        /// <summary>
        /// Gets or sets the specific port.
        /// </summary>
        public PortProvider PortProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has bindings.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance has bindings; otherwise, <c>false</c>.
        /// </value>
        public bool HasBindings { get; private set; }

        /// <summary>
        /// Gets the left port.
        /// </summary>
        [RaisePropertyChanged]
        public PortTemplatization LeftPort
        {
            get
            {
                return this.leftPort;
            }

            set
            {
                if (this.leftPort != value)
                {
                    this.leftPort = value;
                    this.RaiseViewModelPropertyChanged("LeftPort");
                }
            }
        }

        /// <summary>
        /// Gets the Right port.
        /// </summary>
        [RaisePropertyChanged]
        public PortTemplatization RightPort
        {
            get
            {
                return this.rightPort;
            }

            set
            {
                if (this.rightPort != value)
                {
                    this.rightPort = value;
                    this.RaiseViewModelPropertyChanged("RightPort");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if the member allows filtering
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowFilter
        {
            get
            {
                return this.allowFilter;
            }

            set
            {
                if (this.allowFilter != value)
                {
                    this.allowFilter = value;
                    RaiseViewModelPropertyChanged("AllowFilter");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filtered.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is filtered; otherwise, <c>false</c>.
        /// </value>
        public bool IsFiltered
        {
            get
            {
                return this.isFiltered;
            }

            set
            {
                if (this.isFiltered != value)
                {
                    this.isFiltered = value;
                    RaiseViewModelPropertyChanged("IsFiltered");

                    // Pushes the filter state to the model through the context, so the change goes
                    // through the editor rather than being written to the model directly. The
                    // equality check stops an endless loop with OnModelPropertyChanged, which
                    // writes IsFiltered back when IsHidden changes.
                    if (this.Model.IsHidden != value)
                    {
                        this.Context.SetProperty(this.Model, "IsHidden", value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is hidden
        /// </summary>
        public bool IsHidden
        {
            get { return Model.IsHidden; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsVisible
        {
            get
            {
                // The checks below run in priority order: deferred-source bindings hide first,
                // then any binding shows, then the filter rules apply.
                var isVisible = false;

                // When the block filters deferred items, a member bound to a deferred source view
                // model stays hidden even though it has bindings.
                if (((IGraphicalBlock)this.GraphBlock).IsDeferredFiltered && this.HasBindings)
                {
                    if (this.Context.Graph.Factories.GetBindings(this).Any(x => x.SourceViewModel is IDeferredViewModel))
                    {
                        isVisible = false;
                        return isVisible;
                    }
                }

                // A bound member is visible regardless of its own filter flag, since reaching here
                // means no deferred source applies.
                if (this.HasBindings)
                {
                    isVisible = true;
                }
                else if (this.Model != null && this.Model.Owner.CanHideOnFilter && this.IsFiltered)
                {
                    isVisible = false;
                }
                else if (this.IsFiltered && ((IGraphicalBlock)this.GraphBlock).IsSelectedFiltered)
                {
                    isVisible = false;
                }
                else
                {
                    // With no bindings, the member shows unless the block filters out unbound
                    // members; the HasBindings term is always false at this point.
                    isVisible = !((IGraphicalBlock)this.GraphBlock).IsUnboundFiltered || this.HasBindings;
                }

                return isVisible;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when bindings updated.
        /// </summary>
        public event GraphBindingsChangeEventHandler BindingsUpdated;

        #endregion Events

        #region Commands

        /// <summary>
        /// Gets or sets the binding command.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> BindingCommand
        {
            get
            {
                return this.bindingCommand;
            }

            private set
            {
                if (this.bindingCommand != value)
                {
                    this.bindingCommand = value;
                    RaiseViewModelPropertyChanged("BindingCommand");
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphMemberViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame</param>
        /// <param name="args">The arguments</param>
        protected GraphMemberViewModel(Member model, IViewFrame frame, IList<object> args)
            : base(model, frame)
        {
            // The args list must hold the owning block at index 0 and the parent graph object at
            // index 1; a shorter list throws.
            this.graphBlock = (GraphBlockViewModel)args[0];
            this.graphParent = (GraphObject)args[1];
            // The command simply toggles IsFiltered, so the view can bind a checkbox or button to
            // it.
            BindingCommand = new RelayCommand<object>(ChangeFilter);
            // Seeds the filter from the model's hidden flag. Since the field starts false, this
            // only calls SetProperty when the flag is already true, and even then the equality
            // check skips the write.
            IsFiltered = IsHidden;
            // Subscribes to block filter changes and computes the initial visibility; this must
            // come after the block field is set.
            GraphBlockChanged();
        }

        #endregion Constructor

        #region Public Methods and Operators

        /// <summary>
        /// Start initialization of the  <see cref="GraphMemberViewModel"/>
        /// Called by constructor.
        /// Should be overridden with init-methods.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs from the GraphObject base constructor, before this class's constructor body, so
            // overrides must not rely on graphBlock, graphParent or anything else set later.
            InitializePorts();
        }

        /// <summary>
        /// Initializes the ports.
        /// </summary>
        protected virtual void InitializePorts()
        {
            this.LeftPort = new PortTemplatization(this);
            this.RightPort = new PortTemplatization(this);
        }

        #endregion Public Methods and Operators

        /// <summary>
        /// Method executed at the end of the constructor
        /// </summary>
        private void GraphBlockChanged()
        {
            if (this.GraphBlock == null)
            {
                return;
            }
            IGraphicalBlock graphicalBlock = this.GraphBlock;
            graphicalBlock.IsFilteredChanged += GraphMemberViewModelIsFilteredChanged;
            // Invokes the handler once with null arguments so visibility is correct before any
            // filter event fires.
            GraphMemberViewModelIsFilteredChanged(graphicalBlock, null);
        }

        /// <summary>
        /// Method executed when Command for change Filter is triggered
        /// to update IsFiltered property
        /// </summary>
        /// <param name="parameter">object parameter</param>
        protected void ChangeFilter(object parameter)
        {
            this.IsFiltered = !this.IsFiltered;
        }

        /// <summary>
        /// Method executed for IsFilteredChanged event
        /// When Graph block is filtered, it notifes if it is visible or not
        /// </summary>
        /// <param name="sender">GraphBlockViewModel sender</param>
        /// <param name="e">GraphBlockViewModelIsFilteredEventArgs e</param>
        private void GraphMemberViewModelIsFilteredChanged(IGraphicalBlock sender, GraphBlockViewModelIsFilteredEventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Updates the visibility of this instance and parent
        /// </summary>
        public void UpdateVisibility()
        {
            // Visibility is computed in the getter, so raising the change is enough for the view
            // to re-read it. The parent is told as well, because a container may show or hide
            // depending on its children.
            this.RaiseViewModelPropertyChanged("IsVisible");
            var graphChild = this.GraphParent as IVisibility;
            if (graphChild != null)
            {
                graphChild.UpdateVisibility();
            }
        }

        /// <summary>
        /// Sets the has bindings.
        /// </summary>
        /// <param name="hasBindings">if set to <c>true</c> [has bindings].</param>
        public virtual void OnBindingsUpdated(bool hasBindings)
        {
            // Store the flag before raising visibility, because IsVisible reads HasBindings.
            HasBindings = hasBindings;
            UpdateVisibility();

            if (this.BindingsUpdated != null)
            {
                this.BindingsUpdated(this, null);
            }
        }

        /// <summary>
        /// To obtain the invalid ports of the member
        /// </summary>
        /// <param name="source">The data <see cref="DefaultPort"/> that should be excluded from binding.</param>
        /// <returns>Returns list of invalid ports.</returns>
        public virtual List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            var incompatiblePorts = new List<DefaultPort>();
            // Each port is tested for a binding from source to this member; a port that cannot
            // take one is reported so the canvas can mark it. Both ports may be returned.
            if (this.LeftPort != null)
            {
                // The source port's logical owner must be a GraphObject or this cast throws.
                if (!this.Context.AggregateViewModel.CanCreateBinding(new GraphBindingCreationArgs((GraphObject)source.LogicalOwner, this, source, this.LeftPort)))
                {
                    incompatiblePorts.Add(this.LeftPort);
                }
            }
            if (this.RightPort != null)
            {
                if (!this.Context.AggregateViewModel.CanCreateBinding(new GraphBindingCreationArgs((GraphObject)source.LogicalOwner, this, source, this.RightPort)))
                {
                    incompatiblePorts.Add(this.RightPort);
                }
            }
            return incompatiblePorts;
        }

        /// <summary>
        /// Return a port.
        /// </summary>
        /// <param name="sender">Sender the reason of port return.</param>
        /// <returns>Specific port.</returns>
        public virtual DefaultPort GetPort(object sender)
        {
            return null;
        }

        /// <summary>
        /// Gets the alternative port if possible (links between flows)
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns>Null if no alternative port could be found</returns>
        public virtual DefaultPort GetAlternativePort(DefaultPort port)
        {
            var parent = this.GraphParent as IGraphicalMember;
            // Any port other than the left one maps to the parent's right port, and the left port
            // maps to the parent's left port. This lets a link attach to the enclosing member when
            // this one cannot take it.
            return parent == null ? null : port != this.LeftPort ? parent.RightPort : parent.LeftPort;
        }

        /// <summary>
        /// Gets the source ports.
        /// </summary>
        /// <returns>List of <see cref="DefaultPort"/>without any objects.</returns>
        public List<DefaultPort> GetSourcePorts()
        {
            return new List<DefaultPort>();
        }

        /// <summary>
        /// Gets the compatible ports.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>List of <see cref="DefaultPort"/>without any compatible ports.</returns>
        public List<DefaultPort> GetCompatiblePorts(DefaultPort source)
        {
            return new List<DefaultPort>();
        }

        /// <summary>
        /// Expands every collapsed complex ancestor, walking up until a parent is not a
        /// GraphComplexViewModel, and then selects the member so it can be shown.
        /// </summary>
        public override void BringIntoView()
        {
            var expanded = false;

            GraphObject parent = this.GraphParent;
            while (!expanded)
            {
                var complexParent = parent as GraphComplexViewModel;
                if (complexParent == null)
                {
                    expanded = true;
                    continue;
                }

                if (!complexParent.IsVmExpanded)
                {
                    complexParent.IsVmExpanded = true;
                }

                parent = complexParent.GraphParent;
            }

            base.BringIntoView();
        }

        /// <summary>
        /// Gets bindings for the member (except visual bindings)
        /// </summary>
        /// <returns>
        /// Collection of bindings
        /// </returns>
        public IEnumerable<GraphBindingViewModel> GetBindings()
        {
            // A member without a model returns an empty list instead of querying the binding
            // factory.
            return this.Model != null ? this.Context.Graph.Factories.GetBindings(this).OfType<GraphBindingViewModel>() : new List<GraphBindingViewModel>();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Unsubscribing from the block event stops the block from keeping this view model
            // alive or calling it after cleanup.
            if (this.GraphBlock != null)
            {
                ((IGraphicalBlock)this.GraphBlock).IsFilteredChanged -= GraphMemberViewModelIsFilteredChanged;
            }
            this.LeftConnectorGroup = null;
            this.RightConnectorGroup = null;
            this.BindingsUpdated = null;
            // Unregisters through this class's context; the base call below tries the same through
            // a null-safe cast.
            Context.Graph.UnregisterObject(this);
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Keeps in sync the caracteristics of the model with the VM
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Property that has changed</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsHidden")
            {
                // Mirrors a model-side hidden change into IsFiltered. The inequality check keeps
                // the setter from writing the value back to the model.
                if (this.isFiltered != this.Model.IsHidden)
                {
                    this.IsFiltered = this.Model.IsHidden;
                }
                UpdateVisibility();
            }
            base.OnModelPropertyChanged(sender, e);
        }
    }
}
