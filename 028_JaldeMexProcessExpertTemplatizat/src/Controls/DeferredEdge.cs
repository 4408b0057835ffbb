using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// DeferredEdge
    /// </summary>
    public class DeferredEdge : BaseEdge
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredEdge"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public DeferredEdge(BaseGraph graph)
            : base(graph, true)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Sets the end point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="initialize">if set to <c>true</c> [initialize].</param>
        public override void SetEndPoint(Point point, bool initialize = false, bool updateYedge = false)
        {
            // Base placement always runs; initialization, or a missing logical source port, ends
            // the call with no magnetic alignment.
            base.SetEndPoint(point, initialize, updateYedge);

            if (initialize || LogicalSourcePort == null)
            {
                return;
            }

            // The source port is told where the opposite end moves; if it reports an alignment,
            // the visual source port snaps to it, when it is a BasePort.
            var evArg = new PortMoveEventArgs(LogicalTargetPort, point);
            LogicalSourcePort.OppositePortLocationChanges(LogicalTargetPort, evArg);

            if (!(evArg.MagneticAlignment == MagneticAlignment.None))
            {
                if (SourcePort is BasePort)
                {
                    SourcePort.MagneticAlignment(evArg);
                }
            }
        }

        #endregion Methods
    }
}
