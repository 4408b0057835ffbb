using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{

    /// <summary>
    /// Represents a view model of an ExposedPort
    /// </summary>
    public class GraphExposedPortViewModel : GraphComplexViewModel, IIncluded, IBaseTemplateProvider, IDeferrableViewModel, IExtendableViewModel, IExplodableViewModel, IDirectionableViewModel
    {
        #region Public Properties

        /// <summary>
        /// Gets the element data entity.
        /// </summary>
        public new ExposedPort Model => (ExposedPort)base.Model;

        /// <summary>
        /// Gets a value indicating whether this instance is exploded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is exploded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExploded
        {
            get; private set;
        }

        #endregion Public Properties

        #region IDirectionableViewModel

        /// <summary>
        /// Gets the element data entity.
        /// </summary>
        public DirectionType Direction => Model.Direction;

        /// <summary>
        /// Gets the role of the instance we are working with.
        /// </summary>
        /// <value>
        /// The role.
        /// </value>
        public RoleType Role => Model.Role;

        /// <summary>
        /// Gets the side where this object belongs.
        /// </summary>
        /// <value>
        /// The left right.
        /// </value>
        public RuleType LeftRight => Model.Target.LeftRight;

        /// <summary>
        /// Gets the description of this element.
        /// </summary>
        /// <value>
        /// String containing description.
        /// </value>
        public override string Description => Model.Target.Description;

        /// <summary>
        /// Gets the informative message.
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                var temp = string.Format(CultureInfo.InvariantCulture, Strings.InterfaceVersionRole, Model.Interface.Identifier, Model.Interface.Version, Role == RoleType.PortA ? Model.Interface.PortA : Model.Interface.PortB);
                return !string.IsNullOrEmpty(Description) ? string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, temp, Identifier, Description) : string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, temp, Identifier);
            }
        }

        #endregion IDirectionableViewModel

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphExposedPortViewModel class.
        /// </summary>
        /// <param name="model">The element data entity.</param>
        /// <param name="frame">The frame in which run the application.</param>
        /// <param name="args">The collection of opened views.</param>
        public GraphExposedPortViewModel(ExposedPort model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
            // Adding to the nested collection explodes this member and removing from it implodes
            // it; Dispose undoes this subscription.
            CollectionAdapter.Collection.CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace, move and reset actions are ignored, so only adds and removes change the
            // exploded layout.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Context.Graph.Binder.Explode(GraphBlock, this);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Context.Graph.Binder.Implode(GraphBlock, this);
                    break;
            }
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Initializes the ports for this connector
        /// </summary>
        protected override void InitializePorts()
        {
            var type = Model.Interface.Type;
            // Read before the ports are built, because the nested port copies the same flag.
            IsExploded = Model.IsExploded;

            if (LeftRight == RuleType.Left)
            {
                RightPort = new PortOutputGroup(this);
                // Role PortA gets a female nested port and any other role a male one.
                var port = Model.Role != RoleType.PortA ? (PortInterface)new PortMaleNested(this, type) : new PortFemaleNested(this, type);
                port.IsExploded = Model.IsExploded;
                if (Model.Role != RoleType.PortA)
                {
                    // On the left side a non-PortA port is turned 180 degrees; on the right side
                    // the rule is reversed, so facing follows both side and role.
                    port.Rotate = 180.0;
                }

                LeftPort = port;
                // Edge creation is allowed only when the aggregate accepts a binding that starts
                // from this port with no destination chosen yet.
                LeftPort.AllowEdgeCreation = Context.AggregateViewModel.CanCreateBindingFrom(new GraphBindingCreationArgs(this, default(GraphObject), LeftPort, default(DefaultPort)));
            }
            else
            {
                var port = Model.Role != RoleType.PortA ? (PortInterface)new PortMaleNested(this, type) : new PortFemaleNested(this, type);
                port.IsExploded = Model.IsExploded;
                if (Model.Role == RoleType.PortA)
                {
                    port.Rotate = 180.0;
                }

                RightPort = port;
                LeftPort = new PortInputGroup(this);
                // The right side gets the same check against the interface port, and the input
                // group on the left is left with its default setting.
                RightPort.AllowEdgeCreation = Context.AggregateViewModel.CanCreateBindingFrom(new GraphBindingCreationArgs(this, default(GraphObject), RightPort, default(DefaultPort)));
            }
        }

        /// <summary>
        /// Updates the state of the Deferred port in case this object has some bindings.
        /// </summary>
        /// <param name="hasBindings">if set to <c>true</c>  you will be indicating that this object has some bindings, this will trigger some extended update.</param>
        public override void OnBindingsUpdated(bool hasBindings)
        {
            // Base processing runs first so that HasBindings is current before deferred sources
            // are told.
            base.OnBindingsUpdated(hasBindings);

            if (hasBindings)
            {
                // Availability is read from whichever side holds the interface port, because that
                // side changes with LeftRight.
                GraphDeferrableExtension.UpdateDeferred(this, LeftPort is PortInterface ? LeftPort.Available : RightPort.Available);
            }
        }

        #endregion Protected Methods

        #region IBaseTemplateProvider Members

        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns>The target base template.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return Model.Interface;
        }
        #endregion IBaseTemplateProvider Members

        #region IMemberDirection Members

        private DefaultPort GetValidPort()
        {
            DefaultPort port = null;

            // The valid port is the interface side chosen in InitializePorts, never the group
            // port.
            if (LeftRight == RuleType.Left)
            {
                port = LeftPort;
            }
            else
            {
                port = RightPort;
            }

            return port;
        }

        #endregion IMemberDirection Members

        #region IDeferrableViewModel Members

        /// <summary>
        /// Determines whether this instance can be deferred.
        /// </summary>
        /// <returns><c>true</c> if this instance can be deferred; otherwise, <c>false</c>.   <br/></returns>
        public bool CanBeDeferred()
        {
            // Deferring and extending need the member to be unbound and not exploded.
            return !HasBindings && !Model.IsExploded;
        }

        #endregion IDeferrableViewModel Members


        #region IExtendableViewModel Members

        /// <summary>
        /// Determines whether this instance can be extended.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can be extended; otherwise, <c>false</c>.  <br/>
        /// </returns>
        public bool CanBeExtended()
        {
            return !HasBindings && !Model.IsExploded;
        }
        #endregion IExtendableViewModel Members


        #region IExplodableViewModel Members

        /// <summary>
        /// Determines whether this instance can be exploded.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can be exploded; otherwise, <c>false</c>.  <br/>
        /// </returns>
        public bool CanSwitchExplodableMode()
        {
            // The exploded mode can be switched only while no bindings exist, so the port shape
            // never changes under an edge.
            return !HasBindings;
        }
        #endregion IExplodableViewModel Members

        #region Methods
        /// <summary>
        /// Gets the alternative port to process method packages.
        /// </summary>
        /// <param name="port">The default port</param>
        /// <returns>default port or null</returns>
        public override DefaultPort GetAlternativePort(DefaultPort port)
        {
            return GraphDeferrableExtension.GetAlternativePort(this, port);
        }

        #endregion Methods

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
            return GetValidPort();
        }

        #endregion IMemberDirection Members

        #region IDisposable

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// <param name="disposing">flag to indicate that disposing process must start.</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing comes before base disposal, while the collection adapter is still
            // reachable.
            CollectionAdapter.Collection.CollectionChanged -= OnCollectionChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method will respond to model changes and must be overriden, due to fact that some names are diferent depending the complexity of the structure.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event argument with the property names.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsExploded":
                    // The cast relies on the valid port always being the nested interface port
                    // created in InitializePorts.
                    var port = (PortInterface)GetValidPort();
                    port.IsExploded = Model.IsExploded;
                    break;
            }

            // The port is updated before base handling so that listeners already see the new
            // exploded state.
            base.OnModelPropertyChanged(sender, e);
        }
        #endregion IDisposable

    }
}
