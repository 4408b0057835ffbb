using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Logging;
using JaldeMex.ProcessExpert.Core.Bindings;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.DomainObjectService.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Comparers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Templatization.Rules;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The graph input value.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.GraphLinkElementViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.CanvasFoundation.Core.GraphMagneticExtension.IGraphicalMagnetic" />
    /// <seealso cref="JaldeMex.ProcessExpert.Core.Bindings.IBindableObject" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IDeletableViewModel" />
    public class GraphInputValueViewModel : GraphLinkElementViewModel, IGraphicalMagnetic, IBindableObject, IDeletableViewModel, IGraphBindingSourceProvider
    {
        #region Variables
        private RelayCommand<ChangeValueEventArgs> changeValueCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the input value model.
        /// </summary>
        /// <value>The input value model.</value>
        public InputValue Model
        {
            // Narrows the base model to InputValue; the constructor only accepts an InputValue.
            get { return (InputValue)base.Model; }
        }

        /// <summary>
        /// Gets the display information.
        /// </summary>
        /// <value>The display information.</value>
        public override string DisplayInformation
        {
            get
            {
                // With a description the text spans two lines, value then description; without one
                // only the value is shown.
                if (!string.IsNullOrEmpty(this.Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationTwoLines, this.Value, this.Description);
                }

                return this.Value;
            }
        }

        /// <summary>
        /// Gets the magnetic direction.
        /// </summary>
        /// <value>
        /// The magnetic direction.
        /// </value>
        public MagneticAlignment MagneticDirection
        {
            // Auto-positioned values slide only horizontally; manually placed ones slide only
            // vertically.
            get { return Model.Position.Auto ? MagneticAlignment.OnlyHorizontal : MagneticAlignment.OnlyVertical; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c> .</value>
        public bool IsMagneticAvailable
        {
            get { return Model.Position.Auto; }
        }

        /// <summary>
        /// Gets the Value.
        /// </summary>
        /// <value>
        /// The the Value.
        /// </value>
        public string Value
        {
            get
            {
                return Model.Value;
            }

            set
            {
                // Written through the context instead of on the model directly, so the change
                // passes through the context's property handling.
                Context.SetProperty(Model, "Value", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has bindings.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has bindings; otherwise, <c>false</c> .
        /// </value>
        public bool HasBindings
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the change value command.
        /// </summary>
        /// <value>The change value command.</value>
        public RelayCommand<ChangeValueEventArgs> ChangeValueCommand
        {
            get
            {
                return changeValueCommand;
            }

            set
            {
                changeValueCommand = value;
                RaiseViewModelPropertyChanged(() => this.ChangeValueCommand);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphInputValueViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public GraphInputValueViewModel(InputValue model, IViewFrame frame)
            : base(model, frame)
        {
            // The command is created in the constructor so the view can bind to it before any
            // value edit.
            ChangeValueCommand = new RelayCommand<ChangeValueEventArgs>(ProcessChangeValue);
        }
        #endregion

        #region Block methods

        /// <summary>
        /// Initializes the ports.
        /// </summary>
        protected override void InitializePorts()
        {
            // Input values expose a single magnetic output port, which serves as the source of
            // their bindings.
            DefaultPort = new PortOutputMagnetic(this);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Processes the value change.
        /// </summary>
        /// <param name="args">The <see cref="ChangeValueEventArgs"/> instance containing the event data.</param>
        protected virtual void ProcessChangeValue(ChangeValueEventArgs args)
        {
            // Goes through the same context path as the Value setter, so both edit routes behave
            // alike.
            Context.SetProperty(Model, "Value", args.NewValue);
        }

        /// <summary>
        /// Updates the optimized object.
        /// </summary>
        /// <returns>Indication about the object was updated or not.</returns>
        private bool UpdateOptimizedObject()
        {
            // Position-related properties are raised before the auto check so the view refreshes
            // even when the position is manual.
            RaiseViewModelPropertyChanged(() => this.Position);
            RaiseViewModelPropertyChanged(() => this.MagneticDirection);
            RaiseViewModelPropertyChanged(() => this.IsMagneticAvailable);

            if (Position.Auto)
            {
                // Only auto-positioned values ask the model to re-optimize their placement within
                // the block.
                Model.OptimizedBlockChange(Context);
            }

            // True means the change was fully handled, and the caller then skips the base
            // handling.
            return Position.Auto;
        }
        #endregion

        #region Implementation of IBindableObject
        /// <summary>
        /// This method is called when the status of the bindings in the elements is changed.
        /// </summary>
        /// <param name="hasBindings">indicates if the object is bound or not.</param>
        public void OnBindingsUpdated(bool hasBindings)
        {
            HasBindings = hasBindings;

            // Bindings can be reported after the model is gone; with no model only the flag is
            // stored.
            if (Model != null)
            {
                // Reposition when the value lost all its bindings or has several; exactly one
                // binding leaves the current position untouched.
                if (!HasBindings || Context.Graph.Factories.GetBindings(this).Count() > 1)
                {
                    if (Position.Auto)
                    {
                        UpdateGraphicalPosition(false, false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines if a new relation is possible in the input value element,
        /// </summary>
        /// <returns>Indication about the possibility of create new relation.</returns>
        public static bool CanCreateBinding()
        {
            return true;
        }

        #region Implementation of IGraphBindingSourceProvider

        /// <summary>
        /// Gets the bindings.
        /// </summary>
        /// <returns>Returns the bindings.</returns>
        public IEnumerable<GraphBindingViewModel> GetBindings()
        {
            return Context.Graph.Factories.GetBindings(this).OfType<GraphBindingViewModel>();
        }

        #endregion

        #region Implementation of IPortContainer

        /// <summary>
        /// This method is used to know if the indicated port is associated with the PortContainer component.
        /// </summary>
        /// <param name="sender">The object that request this information. Could be a BindingViewModel or a DefaultPort.</param>
        /// <returns>The <see cref="DefaultPort"/>.</returns>
        public override DefaultPort GetPort(object sender)
        {
            DefaultPort port = null;
            var binding = sender as GraphBindingViewModel;
            if (binding != null)
            {
                // Only bindings whose source is this value get the default port; any other sender,
                // including non-bindings, gets null.
                port = binding.SourceViewModel.Equals(this) ? DefaultPort : null;
            }

            return port;
        }

        /// <summary>
        /// Gets the incompatible ports.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Gets a list with the incompatible ports.</returns>
        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // Mark this value's only port incompatible when the aggregate rejects a binding from
            // the source port's owner; the owner must be a GraphObject or the cast throws.
            if (!Context.AggregateViewModel.CanCreateBinding(new GraphBindingCreationArgs((GraphObject)source.LogicalOwner, this, source, null)))
            {
                return new List<DefaultPort> { DefaultPort };
            }

            return new List<DefaultPort>();
        }
        #endregion

        /// <summary>
        /// Called when the model property is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" />instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set when position handling already consumed the change, so the base class does not
            // process it again.
            bool stop = false;
            switch (e.PropertyName)
            {
                case "Position":
                    if (UpdateOptimizedObject())
                    {
                        stop = true;
                    }

                    break;
                // Description and Value both feed DisplayInformation, so either change refreshes
                // it.
                case "Description":
                case "Value":
                    RaiseViewModelPropertyChanged(() => this.DisplayInformation);
                    break;
            }

            if (!stop)
            {
                base.OnModelPropertyChanged(sender, e);
            }
        }
    }
}
