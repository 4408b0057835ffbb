using System.Linq;
using yWorks.Graph;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Controls.Input;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Provides a list of port candidates that can be used to reconnect an edge.
    /// </summary>
    public class LinkEditorEdgeReconnectionProvider : EdgeReconnectionPortCandidateProvider
    {
        /// <summary>
        /// Gets reconnecting edge.
        /// </summary>
        public IEdge Edge { get; private set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="LinkEditorEdgeReconnectionProvider"/> class.
        /// </summary>
        /// <param name="edge">Source edge.</param>
        public LinkEditorEdgeReconnectionProvider(IEdge edge)
        {
            // The edge is fixed at construction, so a separate provider is needed for each edge.
            this.Edge = edge;
        }

        /// <summary>
        /// Method that should be overridden in subclasses to provide a more specialized instances.
        /// </summary>
        /// <param name="context">The context that is passed to this provider.</param>
        /// <returns>A valid enumeration of <see cref="IPortCandidate"/> instances.</returns>
        protected override IEnumerable<IPortCandidate> GetPortCandidates(IInputModeContext context)
        {
            // Candidates are empty when the context has no graph.
            var graph = context.GetGraph();
            var candidates = Enumerable.Empty<IPortCandidate>();

            if (graph == null)
            {
                candidates = Enumerable.Empty<IPortCandidate>();
            }
            else
            {
                // Candidates are always taken from the edge's source port with false passed as the
                // flag, whichever end of the edge is being moved.
                candidates = LinkPortCandidateProvider.GetPortCandidates(context, this.Edge.SourcePort,false);
            }

            return candidates;
        }
    }
}
