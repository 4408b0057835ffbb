/*
 * Represents a selection member in the graph. It has filtering enabled, an input and an output
 * selection port, and a direction taken from its model. Answers about auto-bound objects, binding
 * optimization and alternative ports are delegated to shared extension helpers. A selection can be
 * deferred as long as no binding ends at it, and once bindings exist it updates its deferred state
 * from whether the left port is available.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Support;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphSelectionViewModel : GraphMemberViewModel, IAutoBoundedMember, IOptimizedBindingObject, IDirectionableViewModel, IDeferrableViewModel, IGraphBindingSourceProvider, IGraphBindingDestinationProvider
    {
        #region [Properties]

        public new Selection Model
        {
            get { return (Selection)base.Model; }
        }

        public DirectionType Direction
        {
            get { return Model.Direction; }
        }

        #endregion

        #region [Constructors]

        public GraphSelectionViewModel(Selection model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
            AllowFilter = true;
        }

        #endregion

        #region [Events, Handlers and Overridden Methods]

        protected override void InitializePorts()
        {
            // The left port is the input side and the right port is the output side.
            LeftPort = new PortInputSelection(this);
            RightPort = new PortOutputSelection(this);
        }

        public override void OnBindingsUpdated(bool hasBindings)
        {
            base.OnBindingsUpdated(hasBindings);

            if (hasBindings)
            {
                // Runs after the base update, and only when bindings exist; it passes whether the
                // left port is still available.
                this.UpdateDeferred(LeftPort.Available);
            }
        }

        #endregion

        #region [Methods]

        #region [Implementation of IAutoBoundedMember]

        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }

        #endregion [Implementation of IAutoBoundedMember]

        #region [Implementation of IOptimizedBindingObject]

        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        #endregion [Implementation of IOptimizedBindingObject]

        #region [Implementation of IDeferrableViewModel]

        public bool CanBeDeferred()
        {
            // True when there are no bindings at all, or when none of them has this selection as
            // destination; a selection that only feeds other members can still be deferred.
            return !HasBindings || !Context.Graph.Factories.GetBindings(this).Any(b => b.DestinationViewModel.Equals(this));
        }

        #endregion [Implementation of IDeferrableViewModel]

        #region [Implementation of IPortContainer]

        public override DefaultPort GetAlternativePort(DefaultPort port)
        {
            return GraphDeferrableExtension.GetAlternativePort(this, port);
        }

        public override DefaultPort GetPort(object sender)
        {
            // Resolved through the GetDefaultPort extension rather than from a single stored port.
            return this.GetDefaultPort(sender);
        }

        #endregion [Implementation of IPortContainer]

        #endregion

    }
}
