/*
 * Output argument port that asks to be aligned magnetically when the opposite port moves. The
 * alignment is applied only when the owner has a graph and a model, is auto-positioned and has at
 * most one binding. It then asks for left alignment at a configurable margin, 25 by default.
 */
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortOutputMagnetic : PortOutputArgument
    {
        public PortOutputMagnetic(IPortContainer owner)
            : this(owner, 25)
        {
          
        }

        /// <summary>
        /// The initializer is overwritten by the constructor, so the one-argument constructor still
        /// ends with 25 through its passed value.
        /// </summary>
        private readonly double distance = 25;

        public PortOutputMagnetic(IPortContainer owner, double magneticDistance)
            : base(owner)
        {
            distance = magneticDistance;
            InternalAllowEdgeCreation = true;
        }

        public override void OppositePortLocationChanges(DefaultPort opposite, PortMoveEventArgs e)
        {
            IGraphicalMagnetic logicalOwner = (IGraphicalMagnetic)LogicalOwner;
            // Each early return leaves the event arguments untouched, so no magnetic alignment is
            // requested.
            if ( logicalOwner.Context.Graph == null ) return;
            if (logicalOwner.Model == null) return;
            if( !logicalOwner.Position.Auto ) return;
            // An owner bound more than once, for example to two opposite ports, is not pulled
            // toward either.
            if (logicalOwner.Context.Graph.Factories.GetBindings((GraphObject)logicalOwner).Count()>1) return;
            
            // With the default distance, the opposite port reports left alignment with a 25
            // margin.
            e.MagneticAlignment = MagneticAlignment.Left;
            e.Margin = distance;
        }
    }
}
