/*
 * View model for an exposed elementary member that can be auto-bounded and have its bindings
 * optimized. For public members that have a right port, it keeps the port's mode in step with the
 * children and the expanded state. It also explodes or implodes the graph block when children are
 * added or removed. Port mode is recomputed at construction, on every child collection change and
 * whenever the model's IsExpanded changes. The collection subscription made in the constructor is
 * removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphExposedElementaryViewModel : GraphExposedPortMemberViewModel, IAutoBoundedMember, IOptimizedBindingObject
    {
        /// <summary>
        /// Port mode applied while the right port is disabled; it hides the inherited constant of
        /// the same name.
        /// </summary>
        public new const string PortMode = "PortMode.Group";

        public new ExposedElementary Model
        {
            get
            {
                return (ExposedElementary)base.Model;
            }
        }

        public override string Description
        {
            get
            {
                // The description comes from the target, which must be a Pin or the cast throws.
                return ((Pin)Target).Description;
            }
        }

        public CanonicalType Type
        {
            get
            {
                return Model.Type;
            }
        }

        public Elementary Target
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
                if (!string.IsNullOrEmpty(Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, Model.Type, Identifier, Description);
                }

                return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, Model.Type, Identifier);
            }
        }

        public GraphExposedElementaryViewModel(ExposedElementary model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
            // Overrides the choice made by the base constructor, which allowed filtering only for
            // complexes with no members.
            AllowFilter = true;
            UpdatePortMode();

            CollectionAdapter.Collection.CollectionChanged += OnCollectionChanged;
        }

        protected override void InitializePorts()
        {
            ConnectorExtension.InitializeDefaultPorts(this);
        }

        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }

        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        /// <summary>
        /// Public members cannot create bindings; every other direction can.
        /// </summary>
        public override bool CanCreateBinding()
        {
            return Direction != DirectionType.Public;
        }

        public override DefaultPort GetPort(object sender)
        {
            return ConnectorExtension.GetDefaultPort(this, sender);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdatePortMode();
            ExplodeImplode(e);
        }

        private void ExplodeImplode(NotifyCollectionChangedEventArgs e)
        {
            if (Direction == DirectionType.Public && RightPort != null)
            {
                // Only Add and Remove are handled; Replace, Move and Reset leave the block as it
                // is.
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
        }

        public void UpdatePortMode()
        {
            // Non-public members, and any member before its right port exists, keep their port as
            // it is.
            if (Direction != DirectionType.Public || RightPort == null)
                return;

            // Connected and collapsed disables the port; connected and expanded, or not connected
            // at all, enables it. For example, a $IsConnected child with IsVmExpanded false gives
            // mode PortMode.Group and no edge creation.
            if (HasConnected())
            {
                if (IsVmExpanded)
                {
                    PortEnabled();
                }
                else
                {
                    PortDisabled();
                }
            }
            else
            {
                PortEnabled();
            }
        }

        private void PortDisabled()
        {
            // Disabled means the port shows mapped edges and refuses new ones.
            RightPort.Mode = PortMode;
            RightPort.HasMappedEdges = true;
            RightPort.AllowEdgeCreation = false;
        }

        private void PortEnabled()
        {
            // A null mode undoes PortDisabled, and edge creation is allowed again.
            RightPort.Mode = null;
            RightPort.HasMappedEdges = false;
            RightPort.AllowEdgeCreation = true;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExpanded")
            {
                UpdatePortMode();
            }

            base.OnModelPropertyChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the handler added in the constructor before the base disposal runs.
            CollectionAdapter.Collection.CollectionChanged -= OnCollectionChanged;
            base.Dispose(disposing);
        }
    }
}
