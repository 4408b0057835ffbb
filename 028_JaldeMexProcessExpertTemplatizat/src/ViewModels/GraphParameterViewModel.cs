/*
 * Presents a Parameter as a node with one magnetic output port that can only act as a binding
 * source. Its magnetic state follows Model.Position.Auto. When the bindings or the position change
 * and the position is automatic, it either moves the node again or runs an optimized block change
 * through AutoBoundedExtension. Automatic position changes are handled here and are not passed to
 * the base handler.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphParameterViewModel : GraphBaseParameterViewModel, IGraphicalMagnetic, IBindableObject, Contracts.IDeletableViewModel, IGraphBindingSourceProvider
    {
        public new Parameter Model
        {
            get
            {
                return (Parameter)base.Model;
            }
        }

        /// <summary>
        /// Auto when the model position is automatic, Manually otherwise.
        /// </summary>
        public MagneticAlignment MagneticDirection
        {
            get
            {
                return Model.Position.Auto ? MagneticAlignment.Auto : MagneticAlignment.Manually;
            }
        }

        public bool IsMagneticAvailable
        {
            get
            {
                return Model.Position.Auto;
            }
        }
        

        /// <summary>
        /// Set only by OnBindingsUpdated.
        /// </summary>
        public bool HasBindings { get; private set; }

        public GraphParameterViewModel(Parameter model, IViewFrame frame)
            : base(model, frame)
        {
            // Implicit parameters cannot be renamed.
            if (model.IsImplicit)
                AllowRename = false;
        }

        protected override void InitializePorts()
        {
            // This single port is the one that GetPort and GetIncompatiblePorts return.
            DefaultPort = new PortOutputMagnetic(this);
        }

        public void OnBindingsUpdated(bool hasBindings)
        {
            HasBindings = hasBindings;

                if (this.Model != null)
                {
                    // The node is moved again when no bindings remain or when more than one
                    // exists, and only while the position is automatic. With exactly one binding
                    // and hasBindings true, nothing moves.
                    if (!HasBindings ||
                        this.Context.Graph.Factories.GetBindings(this).Count() > 1)
                    {
                        if (this.Position.Auto)
                        {
                            UpdateGraphicalPosition(false, false);
                        }
                    }
                }
        }

        /// <summary>
        /// The three notifications are always raised. The result tells OnModelPropertyChanged
        /// whether the change was handled here.
        /// </summary>
        private bool UpdateOptimizedObject()
        {
            RaiseViewModelPropertyChanged("Position");
            RaiseViewModelPropertyChanged("MagneticDirection");
            RaiseViewModelPropertyChanged("IsMagneticAvailable");

            if (Position.Auto)
            {
                AutoBoundedExtension.OptimizedBlockChange(Model, Context);
            }

            return Position.Auto;
        }

        public IEnumerable<GraphBindingViewModel> GetBindings()
        {
            return Context.Graph.Factories.GetBindings(this).OfType<GraphBindingViewModel>();
        }

        public static bool CanCreateBinding()
        {
            return true;
        }

        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            var ports = new List<DefaultPort>();
            // DefaultPort is incompatible when the aggregate refuses a binding from the source's
            // owner to this parameter; the cast throws if that owner is not a GraphObject.
            if (!Context.AggregateViewModel.CanCreateBinding(new GraphBindingCreationArgs((GraphObject)source.LogicalOwner, this, source, null)))
                ports.Add(DefaultPort);
            return ports;
        }

        public override DefaultPort GetPort(object sender)
        {
            DefaultPort port = null;
            var gbvm = sender as GraphBindingViewModel;
            if (gbvm is GraphBindingViewModel)
                port = gbvm.SourceViewModel.Equals(this) ? DefaultPort : null;
            return port;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handled = false;
            // Automatic position changes stop here. Manual position changes and every other
            // property go on to the base handler.
            if (e.PropertyName == "Position" && UpdateOptimizedObject())
                handled = true;

            if (!handled)
                base.OnModelPropertyChanged(sender, e);
        }
    }
}
