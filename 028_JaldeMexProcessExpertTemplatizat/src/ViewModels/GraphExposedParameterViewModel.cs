using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{

    /// <summary>
    /// Represents a view model of an <see cref="ExposedParameter">ExposedParameter</see>.
    /// </summary>
    public class GraphExposedParameterViewModel : GraphMemberViewModel, IAutoBoundedMember, IOptimizedBindingObject, IBindableObject, IMemberDirection, IGraphicalMember, IPortContainer, IContextualizedObject, IDirectionableViewModel, IDeferrableViewModel, IGraphBindingSourceProvider, IGraphBindingDestinationProvider
    {
        #region Public Properties

        /// <summary>
        /// Gets the data entity that corresponds to this view model.
        /// </summary>
        public new ExposedParameter Model => (ExposedParameter)base.Model;

        /// <summary>
        /// Gets the element data entity.
        /// </summary>
        public DirectionType Direction => DirectionType.Bidirectional;

        /// <summary>
        /// Gets the description for this exposed port.
        /// </summary>
        public override string Description => Model.Description;

        /// <summary>
        /// Gets the informative message.
        /// </summary>
        public override string DisplayInformation
        {
            get
            {

                // The model type stands in the place that exposed ports fill with the version
                // text.
                return !string.IsNullOrEmpty(Description) ? string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, Model.Type, Identifier, Description) : string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, Model.Type, Identifier);

            }
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphExposedParameterViewModel class.
        /// </summary>
        /// <param name="model">The element data entity.</param>
        /// <param name="frame">The frame in which run the application.</param>
        /// <param name="args">The collection of opened views.</param>
        public GraphExposedParameterViewModel(ExposedParameter model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
            // Exposed parameters take part in filtering, which the base leaves off.
            AllowFilter = true;
        }

        #endregion Constructors

        #region Protected Methods
        /// <summary>
        /// Initializes the ports for this connector
        /// </summary>
        protected override void InitializePorts()
        {
            ConnectorExtension.InitializeDefaultPorts(this);
        }

        /// <summary>
        /// Updates the state of the Deferred port in case this object has some bindings.
        /// </summary>
        /// <param name="hasBindings">if set to <c>true</c>  you will be indicating that this object has some bindings, this will trigger some extended update.</param>
        public override void OnBindingsUpdated(bool hasBindings)
        {
            base.OnBindingsUpdated(hasBindings);

            if (hasBindings)
            {
                // Only the left port's availability is passed on, since the default ports are used
                // here.
                GraphDeferrableExtension.UpdateDeferred(this, this.LeftPort.Available);
            }
        }
        #endregion Protected Methods

        #region IAutoBoundedMember

        /// <summary>
        /// Determines whether an autoBounded object can be created, producing as well the automatic binding.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can create automatic autoBounded object; otherwise, <c>false</c>.
        /// </returns>
        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }
        #endregion IAutoBoundedMember

        #region IoptimizeBindingObject
        /// <summary>
        /// Implements an optimization method that will redirect a set of bindings
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the element can optimize the bindings; otherwise, <c>false</c>.  <br/>
        /// </returns>
        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        #endregion IoptimizeBindingObject

        #region IDeferrableViewModel Members

        /// <summary>
        /// Determines whether this instance can be deferred.
        /// </summary>
        /// <returns><c>true</c> if this instance can be deferred; otherwise, <c>false</c>.   <br/></returns>
        public bool CanBeDeferred()
        {
            // An unbound parameter can always be deferred.
            if (!HasBindings)
                return true;
            // Once bound, it can still be deferred only while no binding has it as the
            // destination; bindings where it is the source are allowed.
            return !Context.Graph.Factories.GetBindings(this).Any(b => b.DestinationViewModel.Equals(this));
        }
        #endregion IDeferrableViewModel Members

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
            return ConnectorExtension.GetDefaultPort(this, sender);
        }
        #endregion IMemberDirection Members
    }
}
