/*
 * Sets how the link editor graph looks and how links are drawn by hand. Edges get a one-unit
 * orange stroke and a filled orange target arrow, and nodes and ports use the editor's own
 * controls. A drag from a port that carries an InterfaceViewModel builds a DummyEdgeViewModel, and
 * FinishDummyEdge later sets its destination from the target port.
 */
using System.Windows.Media;

using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    public class LinkBinder : DefaultGraphEditorBinder
    {
        /// <summary>
        /// Starts from the base style and changes only the stroke, fill and target arrow, so every
        /// other base setting is kept.
        /// </summary>
        public override EdgeStyle GetEdgeStyle(object edge, object source, object target)
        {
            EdgeStyle edgeStyle = base.GetEdgeStyle(edge, source, target);
            edgeStyle.EdgeStroke = 1;
            edgeStyle.EdgeFill = Brushes.Orange;

            DefaultEdgeArrow edgeArrow = new SimpleArrow(ArrowType.Filled);
            edgeArrow.Fill = Brushes.Orange;
            edgeArrow.Stroke = Brushes.Orange;

            edgeStyle.TargetArrow = edgeArrow;

            return edgeStyle;
        }


        public override BaseEdge NewDummyEdge(BasePort sourcePort)
        {
            BaseGraph.Focus();
            InterfaceViewModel sourceVm = sourcePort.DataContext as InterfaceViewModel;
            // A port whose DataContext is not an InterfaceViewModel gets the base dummy edge,
            // which FinishDummyEdge later ignores.
            if (sourceVm != null)
            {
                var viewFrame = sourceVm.Frame;
                DummyEdgeViewModel edgeViewModel = new DummyEdgeViewModel(viewFrame) { SourceInterface = sourceVm };
                return NewEdge(edgeViewModel);
            }
            return base.NewDummyEdge(sourcePort);
        }

        public override void FinishDummyEdge(object edge, BasePort sourcePort, BasePort targetPort)
        {
            DummyEdgeViewModel link = edge as DummyEdgeViewModel;

            // If the edge is not a DummyEdgeViewModel, or the target port carries no
            // InterfaceViewModel, nothing is assigned and the link keeps no destination.
            if (link != null)
            {
                InterfaceViewModel target = targetPort.DataContext as InterfaceViewModel;
                if (target != null)
                {
                    link.DestinationInterface = target;
                }
            }
        }

        public override YPortControlBase NewPort(object sender)
        {
            return NewPort<LinksEditorGraphPortControl>(sender);
        }

        public override YNodeControlBase NewNode(object sender)
        {
            LinkNodeControl node = new LinkNodeControl(BaseGraph) { Content = sender };
            // The control and its data object are recorded together in NodeMapper as soon as the
            // node is created.
            NodeMapper.Add(node, sender);
            return node;
        }
        public override void Dispose()
        {
            if (BaseGraph != null)
            {
                BaseGraph.Dispose();
            }
        }
    }
}
