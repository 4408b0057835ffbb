/*
 * Represents an included port that acts as its own port container and tracks interface bindings.
 * After base initialization it creates one PortInterface for the model's interface type, and
 * GetPort returns that port for any sender. A source port owned by an exposed port is compatible
 * only when role and interface match and that exposed port is not already bound to this one; in
 * every other case the default port is reported as incompatible. Binding updates record whether
 * bindings exist and which side the first binding's source sits on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphExtendedPortViewModel : GraphIncludedPortViewModel, IPortContainer, IBindableObject
    {
        #region [Properties]

        #region [Port Methods]

        public PortProvider PortProvider { get; set; }

        public DefaultPort DefaultPort { get; protected set; }

        #endregion [Port]

        #region [Binding]

        public bool HasBindings { get; private set; }

        private bool bindingFromLeft;

        [RaisePropertyChanged]
        public bool BindingFromLeft
        {
            set
            {
                if (bindingFromLeft != value)
                {
                    bindingFromLeft = value;

                    RaiseViewModelPropertyChanged("BindingFromLeft");
                }
            }
            get
            {
                return bindingFromLeft;
            }
        }
        #endregion [Binding]

        #region [Connector]

        public override bool AllowDrop
        {
            get
            {
                return false;
            }
        }
        
        #endregion [Connector]

        #region [View And Connector Groups]

        public GraphConnectorGroupViewModel RightConnectorGroup { get; set; }


        public GraphConnectorGroupViewModel LeftConnectorGroup { get; set; }

        #endregion

        #endregion

        #region [Constructors]

        public GraphExtendedPortViewModel(IncludedPort model, IViewFrame frame)
            : base(model, frame)
        {
        }

        #endregion

        #region [Events, Handlers and Overridden Methods]

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // DefaultPort stays null until OnInitialize has run, so GetPort returns null before
            // that.
            DefaultPort = new PortInterface(this, Model.Interface.Type);
        }

        public void OnBindingsUpdated(bool hasBindings)
        {
            HasBindings = hasBindings;
            if (hasBindings)
            {
                // Uses only the first binding and casts its source to GraphExposedPortViewModel.
                // BindingFromLeft becomes true when that source's LeftRight is Left.
                BindingFromLeft = ((GraphExposedPortViewModel)GetBindings().First().SourceViewModel).LeftRight == RuleType.Left;
            }
        }

        #endregion

        #region [Methods]

        public virtual List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            var exposed = source.LogicalOwner as GraphExposedPortViewModel;
            // The final check is true only when no existing binding has this exposed port as its
            // source, so a second link from the same exposed port is refused.
            if (exposed == null || exposed.Role != Role || !exposed.Model.Interface.Equals(Interface) || !Context.Graph.Factories.GetBindings(this).All(b => !ReferenceEquals(b.SourceViewModel, exposed)))
                return new List<DefaultPort> { DefaultPort };

            // An empty list means none of this container's ports is incompatible with the source.
            return new List<DefaultPort>();
        }

        public IEnumerable<GraphBindingViewModel> GetBindings()
        {
            return Context.Graph.Factories.GetBindings(this).OfType<GraphBindingViewModel>();
        }

        public virtual DefaultPort GetPort(object sender)
        {
            return DefaultPort;
        }

        public virtual DefaultPort GetAlternativePort(DefaultPort port)
        {
            return null;
        }

        public List<DefaultPort> GetSourcePorts()
        {
            // GetSourcePorts and GetCompatiblePorts both return a new empty list on every call.
            return new List<DefaultPort>();
        }

        public List<DefaultPort> GetCompatiblePorts(DefaultPort source)
        {
            return new List<DefaultPort>();
        }

        #endregion
    }
}
