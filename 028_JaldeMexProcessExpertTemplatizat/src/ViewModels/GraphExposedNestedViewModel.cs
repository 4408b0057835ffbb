/*
 * View model for an exposed nested member typed by an interface and a role. Its left port is an
 * interface port that mirrors the model's exploded state and never starts edges; its right port is
 * an output group. Adding or removing children explodes or implodes the graph block. The member
 * never creates bindings itself. GetIncompatiblePorts decides which of its two ports may accept an
 * edge from a given source port, and GetPort maps a binding to the port it uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.ComponentModel;

    public class GraphExposedNestedViewModel : GraphExposedPortMemberViewModel, IIncluded, IBaseTemplateProvider, IExplodableViewModel
    {
        public new ExposedNested Model
        {
            get
            {
                return (ExposedNested)base.Model;
            }
        }

        public Interface Interface
        {
            get
            {
                return Model.Interface;
            }
        }

        public RoleType Role
        {
            get
            {
                return Model.Role;
            }
        }

        public bool IsExploded
        {
            get
            {
                return Model.IsExploded;
            }
        }

        public Nested Target
        {
            get
            {
                return Model.Target;
            }
        }

        public override string DisplayInformation
        {
            get
            {
                // The interface text combines the identifier, the version and the role's port name
                // (PortA for providers, PortB otherwise). It then fills the type slot of the
                // shared display formats.
                var intPortInst = string.Format(CultureInfo.InvariantCulture, Strings.InterfaceVersionRole, Model.Interface.Identifier, Model.Interface.Version, Role == RoleType.Provider ? Model.Interface.PortA : Model.Interface.PortB);

                if (!string.IsNullOrEmpty(Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, intPortInst, Identifier, Description);
                }

                return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, intPortInst, Identifier);
            }
        }

        public GraphExposedNestedViewModel(ExposedNested model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
            CollectionAdapter.Collection.CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ExplodeImplode(e);
        }

        private void ExplodeImplode(NotifyCollectionChangedEventArgs e)
        {
            // Unlike the elementary variant, this reacts whatever the direction; only Add and
            // Remove actions matter.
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

        protected override void InitializePorts()
        {
            // The left port takes its type from the target's interface and mirrors IsExploded.
            // OnModelPropertyChanged later relies on it being a PortInterface.
            LeftPort = new PortInterface(this, Model.Target.Interface.Type)
            {
                IsExploded = IsExploded,
                AllowEdgeCreation = false
            };
            RightPort = new PortOutputGroup(this);
        }

        public BaseTemplate GetTargetBaseTemplate()
        {
            return Model.Interface;
        }

        public override bool CanCreateBinding()
        {
            return false;
        }

        public bool CanSwitchExplodableMode()
        {
            // Exploded mode can be switched only while there are no bindings.
            return !HasBindings;
        }

        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // The right port is always incompatible; only the left port may stay open.
            List<DefaultPort> incompatiblePorts = new List<DefaultPort>() { RightPort };
            var exposedPort = source.LogicalOwner as GraphExposedPortViewModel;

            if (exposedPort != null)
            {
                // The left port stays compatible only if the source is an exposed port with the
                // same role and an equal interface that is not already the source of one of this
                // member's bindings. For example, a matching port already bound here is rejected,
                // as is any source that is not an exposed port.
                if (exposedPort.Role == Role && exposedPort.Model.Interface.Equals(Interface))
                {
                    var foundBinding = Context.Graph.Factories.GetBindings(this).FirstOrDefault(b => b.SourceViewModel == exposedPort);

                    if (foundBinding != null)
                    {
                        incompatiblePorts.Add(LeftPort);
                    }
                }
                else
                {
                    incompatiblePorts.Add(LeftPort);
                }
            }
            else
            {
                incompatiblePorts.Add(LeftPort);
            }

            return incompatiblePorts;
        }

        public override DefaultPort GetPort(object sender)
        {
            DefaultPort port = null;
            var bindingPair = sender as GraphBindingViewModel;

            if (bindingPair != null)
            {
                // A binding sourced from this member uses the right port and any other binding
                // uses the left; a sender that is not a binding gives null.
                port = bindingPair.SourceViewModel.Equals(this) ? RightPort : LeftPort;
            }

            return port;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the left port's exploded flag equal to the model's.
            if (e.PropertyName == "IsExploded")
            {
                ((PortInterface)LeftPort).IsExploded = Model.IsExploded;
            }

            base.OnModelPropertyChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the handler attached in the constructor before base disposal.
            CollectionAdapter.Collection.CollectionChanged -= OnCollectionChanged;
            base.Dispose(disposing);
        }
    }
}
