using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{

    /// <summary>
    /// Represents a graph member view model for a deferred selection.
    /// </summary>
    public class GraphDeferredSelectionViewModel : GraphLinkElementViewModel, IGraphicalMagnetic, IBindableObject, IDeferredViewModel, IDeletableViewModel
    {
        #region Fields

        /// <summary>
        /// Backing field for IsAvailable; it starts false until the deferred state is first pushed
        /// in.
        /// </summary>
        private bool isAvailable;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets the element data entity.
        /// </summary>
        public new DeferredSelection Model => (DeferredSelection)base.Model;

        /// <summary>
        /// Gets a value indicating under which context the rule applies, this specify under which condition such rule will be applied independetly of the parent's orientation. 
        /// </summary>
        /// <returns>
        /// Left/Right <see cref="RuleType"/> under which the port will be used no matter the parent's orientation.
        /// </returns>
        public RuleType Always => RuleType.Left;

        /// <summary>
        /// Gets the alignment value of the object when is outside automatic placing.
        /// </summary>
        /// <returns> Orientation state <see cref="MagneticAlignment"/>, for this port could return vertical, depending on the rule value.</returns>
        public MagneticAlignment MagneticDirection => !Model.Position.Auto ? MagneticAlignment.Horizontal : MagneticAlignment.Vertical;

        /// <summary>
        /// Gets a value indicating whether the magnetic port is available to adjust its placement or is under automatic control.
        /// </summary>
        /// <returns><c>True</c> in case object is available for selection or <c>False</c> otherwise.</returns>
        public bool IsMagneticAvailable => Model.Position.Auto;

        /// <summary>
        /// Gets a value indicating whether this object has bindings.
        /// </summary>
        /// <returns><c>True</c>  in case object has some attached binding.</returns>
        public bool HasBindings { get; private set; }
 
        /// <summary>
        /// Gets the primary alias for the object
        /// </summary>
        /// <returns>Any string..</returns>
        public string Alias => Model.Alias;

        /// <summary>
        /// Gets a value indicating whether this object the left side.
        /// </summary>
        /// <returns>
        ///   <c>True</c>  in case is the left side or <c>False</c>  otherwise.
        /// </returns>
        public bool IsLeftSide => true;

        /// <summary>
        /// Gets or sets a value indicating whether this deferring object is available for update.
        /// </summary>
        /// <returns><c>True</c> in case the object is available , <c>False</c> otherwise..</returns>
        [RaisePropertyChanged]
        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }

            set
            {
                // Notification is raised only when availability really changes.
                if (isAvailable != value)
                {
                    isAvailable = value;
                    RaiseViewModelPropertyChanged("IsAvailable");
                }
            }
        }

        /// <summary>
        /// The target port being aliased by the deferred port.
        /// </summary>
        public object Target
        {
            get;
            set;
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphDeferredSelectionViewModel class.
        /// </summary>
        /// <param name="model">The element data entity.</param>
        /// <param name="frame">The frame in which run the application.</param>
        public GraphDeferredSelectionViewModel(DeferredSelection model, IViewFrame frame) : base(model, frame)
        {
             // The target is copied once at construction and is not kept in step with the model.
             Target = Model.Target;
        }
        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Initializes the ports.
        /// </summary>
        protected override void InitializePorts()
        {
            // The selection also uses a magnetic port that holds this view model.
            DefaultPort = new PortDeferredMagnetic(this);
        }

        /// <summary>
        /// Process the incoming value of the new name for the block.
        /// </summary>
        /// <param name="args">The general event argument value containing the new name for the block.</param>
        protected override void ProcessChangeName(Utilities.ChangeValueEventArgs args)
        {
            // Renaming updates the model Alias property through the context.
            Context.UpdateElementProperty(Model, "Alias", args.NewValue, ProcessChangeNameResult);
        }
        #endregion Protected Methods

        #region IDeferredViewModel Members

        /// <summary>
        /// Updates the deferred port state, when the model brings information about it.
        /// </summary>
        /// <param name="available">if set to <c>true</c> you will be indicating that the port is available for evaluation and will be allowing crear binding. In case false you would be forcing the port to further update. </param>
        public void OnDeferrableStateChange(bool available)
        {
            IsAvailable = available;
        }

        /// <summary>
        /// Updates the state of the Deferred port in case this object has some bindings.
        /// </summary>
        /// <param name="hasBindings">if set to <c>true</c>  you will be indicating that this object has some bindings, this will trigger some extended update.</param>
        public void OnBindingsUpdated(bool hasBindings)
        {
            HasBindings = hasBindings;
        }
        #endregion IDeferredViewModel Members

        #region IBindableObject Members

        /// <summary>
        /// Gets the set of existing bindings for this graph object.
        /// </summary>
        /// <returns>
        /// Returns a collection of IBindings for this graph object.
        /// </returns>
        public IEnumerable<GraphBindingViewModel> GetBindings()
        {
            // Only bindings of the graph binding view model type are returned.
            return Context.Graph.Factories.GetBindings(this).OfType<GraphBindingViewModel>();
        }

        /// <summary>
        /// Gets the incompatible ports with the specified source port.
        /// </summary>
        /// <param name="source">The source port.</param>
        /// <returns>
        /// The incompatible ports.
        /// </returns>
        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // The only port is always reported as incompatible, which stops self binding.
            return new List<DefaultPort> { DefaultPort };
        }

        #endregion IBindableObject Members

        #region IMemberDirection Members

        /// <summary>
        /// Gets the port of the member that should be utilized.
        /// </summary>
        /// <param name="sender">The source member for which to retrieve the port.</param>
        /// <returns>
        /// The port for the member.
        ///   <br />
        /// </returns>
        public override DefaultPort GetPort(object sender)
        {
            DefaultPort port = null;

            if (sender is GraphBindingViewModel)
            {
                // The port is given only to bindings that have this selection as their source.
                port = ((GraphBindingViewModel)sender).SourceViewModel.Equals(this) ? DefaultPort : null;
            }

            return port;
        }

        #endregion IMemberDirection Members

    }
}
