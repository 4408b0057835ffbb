namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using ClientEssentials.UIFramework;
    using CommonDragDropServices;
    using CommonResources.Enums;
    using CommonResources.Resources;
    using Core.Enums;
    using Resources.Base;
    using TemplatizationWorkArea.Commands;
    using TemplatizationWorkArea.Contracts;
    using Templatization;
    using Utilities;

    /// <summary>
    /// This class is the viewmodel for an <see cref="Elementary"/>
    /// </summary>
    public class GraphElementaryViewModel : GraphPinViewModel, IPortChild, IRulableViewModel, IDragSource, IDropTarget
    {
        #region Methods

        /// <summary>
        /// Initializes the ports.
        /// </summary>
        protected override void InitializePorts()
        {
            // Port A is the owner that equals the base template's first element. The template must
            // have at least one element.
            this.IsPortA = this.Model.Owner.Equals(this.Context.BaseTemplate.Elements[0]);
            // The port object must exist before the cardinality check, because
            // OnCardinalityChanged reads it through GetValidPort.
            this.SetPort();
            this.OnCardinalityChanged(((Port)this.Model.Owner).Cardinality.Value);
        }

        /// <summary>
        /// Sets the port.
        /// </summary>
        private void SetPort()
        {
            // Port A places its port on the right and the other side uses the left. Input on A and
            // output on the other side are rotated 180. Any other direction creates no port.
            switch (this.Direction)
            {
                case DirectionType.Input:
                    if (this.IsPortA)
                    {
                        this.RightPort = new PortInputArgument(this) { Rotate = 180 };
                    }
                    else
                    {
                        this.LeftPort = new PortInputArgument(this);
                    }

                    break;
                    
                case DirectionType.Output:
                    if (this.IsPortA)
                    {
                        this.RightPort = new PortOutputArgument(this);
                    }
                    else
                    {
                        this.LeftPort = new PortOutputArgument(this) { Rotate = 180 };
                    }

                    break;
            }
        }

        /// <summary>
        /// Called when [cardinality changed].
        /// </summary>
        /// <param name="cardinality">The cardinality.</param>
        public void OnCardinalityChanged(uint cardinality)
        {
            var port = this.GetValidPort();
            // Disabled only for an output with cardinality 1, and never while the aggregate is in
            // direct mode for this model. The editor's aggregate must be an InterfaceViewModel, or
            // the cast throws.
            port.IsDisabled = (cardinality == 1 && this.Direction == DirectionType.Output) && !((InterfaceViewModel)this.Context.Editor.AggregateViewModel).IsDirectMode(this.Model);
            // The message is shown only while disabled. Null clears it.
            port.State = port.IsDisabled ? Resources.Base.Strings.MsgxElementaryDisablexCardinality : null;
        }

        /// <summary>
        /// Called when [direction changed].
        /// </summary>
        private void OnDirectionChanged()
        {
            // The port is rebuilt for the new direction before the disabled state is computed
            // again, because that state depends on Direction.
            this.SetPort();
            this.OnCardinalityChanged(((Port)this.Model.Owner).Cardinality.Value);
        }

        /// <summary>
        /// Called when [bindings updated].
        /// </summary>
        /// <param name="hasBindings">if set to <c>true</c> [has bindings].</param>
        public override void OnBindingsUpdated(bool hasBindings)
        {
            base.OnBindingsUpdated(hasBindings);
            // This direct cast throws if the owner is not a Port. The null check only guards an
            // owner that is null.
            var port = (Port)this.Model.Owner;
            if (port != null)
            {
                // Bindings can change whether the port is in direct mode, so the disabled state is
                // recomputed.
                this.OnCardinalityChanged(port.Cardinality.Value);
            }
        }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>The <see cref="PortTemplatization"/>.</returns>
        public override CanvasFoundation.Core.Port.DefaultPort GetPort(object sender)
        {
            // Only a binding view model gets a port. Any other sender receives null.
            if (!(sender is GraphBindingViewModel))
            {
                return null;
            }

            return this.GetValidPort();
        }

        /// <summary>
        /// Gets the valid port.
        /// </summary>
        /// <returns>
        /// The valid port.
        /// </returns>
        private PortTemplatization GetValidPort()
        {
            // Returns the port on the side chosen by IsPortA. It is null when SetPort created
            // nothing for the current direction.
            return this.IsPortA ? this.RightPort : this.LeftPort;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="dragDropInformation">The drag and drop information.</param>
        /// <returns>
        /// The data object.
        /// </returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Direction")
            {
                this.OnDirectionChanged();
            }

            if (e.PropertyName == "Description" || e.PropertyName == "Identifier")
            {
                this.RaiseViewModelPropertyChanged("DisplayInformation");
            }

            // A change of type or direction drops the selection.
            if (e.PropertyName == "Type" || e.PropertyName == "Direction")
            {
                this.IsSelected = false;
            }

            // The base handler runs last. It sees the port already rebuilt and DisplayInformation
            // already raised.
            base.OnModelPropertyChanged(sender, e);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the name of the elementary model.
        /// </summary>
        /// <value>
        /// The name of the elementary model.
        /// </value>
        public new Elementary Model
        {
            get
            {
                return (Elementary)base.Model;
            }
        }

        private bool isPortA;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is port A.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is port A; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChanged]
        public bool IsPortA
        {
            get
            {
                return this.isPortA;
            }

            set
            {
                if (this.isPortA != value)
                {
                    this.isPortA = value;
                    this.RaiseViewModelPropertyChanged("IsPortA");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if the bindings doesn't need an origin pin
        /// or can be forced in to replace. By default, always <see cref="RuleType.Optional"/>
        /// </summary>
        /// <value><see cref="RuleType.Optional"/>, <see cref="RuleType.MustBeSatisfied"/> or <see cref="RuleType.NotBeSatisfied"/></value>
        public RuleType Always
        {
            get
            {
                return this.Model.Always;
            }
        }

        /// <summary>
        /// Gets the parent port view model.
        /// </summary>
        /// <value>
        /// The parent port view model.
        /// </value>
        public GraphPortViewModel GraphPortViewModel
        {
            get
            {
                // Throws if the parent is not a GraphPortViewModel.
                return (GraphPortViewModel)this.GraphParent;
            }
        }

        /// <summary>
        /// gets the display information
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                // With a description the text is three-part (type, identifier, description);
                // without one it is two-part. Both use the invariant culture.
                if (!string.IsNullOrEmpty(this.Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, this.Model.Type, this.Identifier,
                        this.Description);
                }

                return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, this.Model.Type, this.Identifier);
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphElementaryViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="args">The args.</param>
        public GraphElementaryViewModel(Elementary model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
        }

        #endregion Constructor
    }
}
