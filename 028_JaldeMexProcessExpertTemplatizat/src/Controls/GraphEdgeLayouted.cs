/*
 * Graph edge drawn with aliased edges. RefreshArrows is left empty; instead both arrows are
 * re-angled whenever bends are set. Through IEdgeLayoutObject, the edge also reports which side of
 * a node it leaves from and enters on, based on the view model behind each logical port.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using PortSide = yWorks.Layout.PortSide;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphEdgeLayouted : GraphEdge, IEdgeLayoutObject
    {
        public GraphEdgeLayouted(BaseGraph graph)
            : base(graph)
        {
            RenderOptions.SetEdgeMode(Visual, EdgeMode.Aliased);
        }

        /// <summary>
        /// Kept empty so that arrow angles change only through SetBends.
        /// </summary>
        protected override void RefreshArrows()
        {
        }

        void RefreshArrowsLayout()
        {
            SourceArrow.SetAngle(Edge.GetAngle(this));
            TargetArrow.SetAngle(Edge.GetAngle(this));
        }

        public override void SetBends(List<Point> bends)
        {
            base.SetBends(bends);
            RefreshArrowsLayout();
        }

        public PortSide GetSourceSide()
        {
            // Sources default to East; only an exposed port with RuleType.Left leaves to the West.
            PortSide side = PortSide.East;
            var port = LogicalSourcePort.LogicalOwner as GraphExposedPortViewModel;
            if (port != null)
                side = (port.LeftRight == RuleType.Left) ?
                    PortSide.West :
                    PortSide.East;

            return side;
        }

        public PortSide GetDestinationSide()
        {
            // Targets default to West. An exposed port follows its LeftRight setting as the source
            // does, while an extended port with BindingFromLeft set is entered from the East.
            PortSide side = PortSide.West;
            var port = LogicalTargetPort.LogicalOwner as GraphExposedPortViewModel;
            if (port != null)
                side = (port.LeftRight == RuleType.Left) ?
                    PortSide.West :
                    PortSide.East;
            else
            {
                var extendedPort = LogicalTargetPort.LogicalOwner as GraphExtendedPortViewModel;
                if (extendedPort != null)
                    side = (extendedPort.BindingFromLeft) ?
                        PortSide.East :
                        PortSide.West;
                else
                    side = PortSide.West;
            }
            return side;
        }
    }
}
