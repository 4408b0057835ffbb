/*
 * Routes link-editor edges with a channel router using orthogonal pattern path finding, and pins
 * each edge end to the west or east side of its node. Initialize creates two edge maps and
 * registers them as source and target port constraints on the layout graph, and RegisterEdge fills
 * them for each edge. ApplyLayout then copies each routed path back onto its edge as relative end
 * offsets plus bends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Edge;
using JaldeMex.ProcessExpert.Controls.Layout;
using yWorks.Algorithms;
using yWorks.Layout;
using yWorks.Layout.Router;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Layouting
{
    public class LinkEditorEdgeLayoutAlgorithm : DefaultLayoutAlgorithm
    {
        #region Protected fields

        private IEdgeMap sourcemap;
        private IEdgeMap destinationmap;

        #endregion Protected fields

        #region Constructors

        public LinkEditorEdgeLayoutAlgorithm()
            : base(new ChannelEdgeRouter { PathFinderStrategy = new OrthogonalPatternEdgeRouter() })
        {
            // Called here so the constraint maps exist before any RegisterEdge call.
            Initialize();
        }

        #endregion Constructors

        #region Overrides of DefaultLayoutAlgorithm

        public override sealed void Initialize()
        {
            base.Initialize();
            sourcemap = Graph.CreateEdgeMap();
            destinationmap = Graph.CreateEdgeMap();

            Graph.AddDataProvider(PortConstraintKeys.SourcePortConstraintDpKey, sourcemap);
            Graph.AddDataProvider(PortConstraintKeys.TargetPortConstraintDpKey, destinationmap);
        }

        public override void RegisterEdge(CoreEdge coreEdge)
        {
            base.RegisterEdge(coreEdge);
            // A connector X below 50 gives West, otherwise East; for example, X = 30 gives West
            // and X = 50 gives East. The second argument to Create makes the side constraint
            // strong.
            PortSide leftside = coreEdge.Source.Connector.X < 50 ? PortSide.West : PortSide.East;
            PortSide rightside = coreEdge.Target.Connector.X < 50 ? PortSide.West : PortSide.East;
            sourcemap.Set(EdgeMappers[coreEdge], PortConstraint.Create(leftside, true));
            destinationmap.Set(EdgeMappers[coreEdge], PortConstraint.Create(rightside, true));
        }

        public override void ApplyLayout()
        {
            // Get coordinates of the path
            foreach (KeyValuePair<object, CoreEdge> mappedEdges in EdgeMappers)
            {
                object edge = mappedEdges.Key;
                CoreEdge coreEdge = mappedEdges.Value;
                Point[] path = Graph.GetPath((yWorks.Algorithms.Edge)edge).ToArray().Select(point => new Point(point.X, point.Y)).ToArray();
                
                // Remove the first and last points since they are now located on the coreEdge's start and endpoint.
                List<Point> points = new List<Point>();
                // Takes interior points only. For example, a path p0, p1, p2, p3 yields bends p2,
                // p1 after the reverse, with p0 and p3 used as the end offsets.
                for (int i = 1; i <= path.Length - 2; i++)
                {
                    points.Add(path[i]);
                }

                // Necessary to keep the bends in the right order
                points.Reverse();
                coreEdge.IsStartPointRelativeToSource = true;
                coreEdge.IsTargetPointRelativeToSource = true;
                // Both ends are flagged as relative to the source, so the raw path end coordinates
                // are stored as offsets.
                coreEdge.RelativeOffsetSourcePoint = new Point(path[0].X, path[0].Y);
                coreEdge.RelativeOffsetTargetPoint = new Point(path[path.Length - 1].X, path[path.Length - 1].Y);
                coreEdge.SetBends(points);
            }
        }

        #endregion Overrides of DefaultLayoutAlgorithm
    }
}
