using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Helpers;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// Implementation of TemplateEdgeReconnectionProvider
    /// </summary>
    public class TemplateEdgeReconnectionProvider : EdgeReconnectionPortCandidateProvider
    {
        /// <summary>
        /// The edge being reconnected; its source port is kept fixed and each candidate is checked
        /// against it.
        /// </summary>
        public IEdge Edge { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEdgeReconnectionProvider" /> class.
        /// </summary>
        /// <param name="edge">The edge will create.</param>

        public TemplateEdgeReconnectionProvider(IEdge edge)
        {
            Edge = edge;
        }

        /// <summary>
        /// Creates the port candidate.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="port">The port.</param>
        /// <param name="context">The context.</param>
        /// <returns>Port candidate</returns>
        protected override IPortCandidate CreatePortCandidate(INode node, IPort port, IInputModeContext context)
        {
            // The cast result is used without a null check, so this provider only works on a
            // YBaseGraph canvas.
            var yGraph = context.CanvasControl as YBaseGraph;

            var sourceItem = yGraph.GraphItemsMapper.GetPortBase(port);
            var connectedPort = yGraph.GraphItemsMapper.GetPortBase(Edge.SourcePort);
            
            DefaultPortCandidate defaultPortCandidate;
            //Port can be connected if it is input and not complex and if it can be connected to the edge's source port
            if (sourceItem.Direction == PortDirection.Input && !sourceItem.IsComplex
                && EdgeHelper.CanConnectPorts(yGraph, connectedPort, sourceItem, true))
            {
                defaultPortCandidate = new DefaultPortCandidate(port)
                {
                    Validity = PortCandidateValidity.Valid
                };
            }
            else
            {
                // Every port gets a candidate either way; rejected ones are marked Invalid rather
                // than left out.
                defaultPortCandidate = new DefaultPortCandidate(port)
                {
                    Validity = PortCandidateValidity.Invalid
                };
            }

            return defaultPortCandidate;
        }
    }
}
