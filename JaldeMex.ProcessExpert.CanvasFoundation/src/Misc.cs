// Styles, arrows, drag contexts and interfaces the editors' view models implement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Styles
{
    /// <summary>Offers the ports of a node, each valid as a target as IsTargetPortValid says.</summary>
    public class PortCandidateProvider : PortCandidateProviderBase
    {
        public PortCandidateProvider(INode node) : base(node)
        {
        }

        public override IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context, IPortCandidate source)
        {
            var canvas = context?.CanvasControl;
            var mapper = (canvas as UI.YBaseGraph)?.GraphItemsMapper;
            var sourceBase = mapper?.GetPortBase(source?.Port);
            return base.GetTargetPortCandidates(context, source).Select(c => (IPortCandidate)new DefaultPortCandidate(c.Port) { Validity = IsTargetPortValid(canvas, sourceBase, mapper?.GetPortBase(c.Port)) }).ToList();
        }

        protected virtual PortCandidateValidity IsTargetPortValid(CanvasControl canvas, YPortBase sourcePortBase, YPortBase targetPortBase)
        {
            return targetPortBase != null && targetPortBase != sourcePortBase && targetPortBase.CanCreateEdge() ? PortCandidateValidity.Valid : PortCandidateValidity.Invalid;
        }
    }

    /// <summary>Hits where no unselected node lies.</summary>
    public class UnselectedNodesHitTestable : IHitTestable
    {
        public virtual bool IsHit(IInputModeContext context, PointD location)
        {
            var control = context?.CanvasControl as GraphControl;
            return control != null && !control.Graph.Nodes.Any(n => !control.Selection.IsSelected(n) && n.Layout.ToRectD().Contains(location));
        }
    }

    /// <summary>The style of a port control: which resource styles it and the view model it shows.</summary>
    public class PortControlStyleBase : IPortStyle
    {
        public PortControlStyleBase(object viewModel)
        {
            ViewModel = viewModel;
        }

        public object ViewModel { get; }
        public string StyleResourceKey { get; set; }
        public yWorks.Geometry.SizeD Size { get; set; }

        /// <summary>The control the port shows.</summary>
        public object Control { get; set; }
    }

    /// <summary>The style of a node drawn by a control: the view model the control shows.</summary>
    public class NodeControlStyleBase : INodeStyle
    {
        public NodeControlStyleBase(object viewModel)
        {
            ViewModel = viewModel;
        }

        public object ViewModel { get; }

        /// <summary>The control the node shows.</summary>
        public object Control { get; set; }
    }

    /// <summary>The polyline style of the canvas' edges.</summary>
    public class PolylineEdgeStyleBase : PolylineEdgeStyle
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Controls
{
    public enum ArrowType
    {
        Triangle,
        Filled,
        Diamond,
        Circle
    }

    public class DefaultEdgeArrow
    {
        public Brush Fill { get; set; } = Brushes.Black;
        public Brush Stroke { get; set; } = Brushes.Black;

        /// <summary>The angle, in degrees, the arrow is turned to along its edge's end segment.</summary>
        public double Angle { get; private set; }

        public void SetAngle(double angle)
        {
            Angle = angle;
        }
    }

    public class SimpleArrow : DefaultEdgeArrow
    {
        public SimpleArrow()
        {
        }

        public SimpleArrow(ArrowType type)
        {
            Type = type;
        }

        public ArrowType Type { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag
{
    /// <summary>The node controls a drag carries.</summary>
    public class NodeDragContext
    {
        public NodeDragContext(IEnumerable<YNodeControlBase> sourceNodes)
        {
            SourceNodes = sourceNodes.ToList();
        }

        public List<YNodeControlBase> SourceNodes { get; }
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Interfaces
{
    public interface IGraphicalSelection
    {
        bool IsSelected { get; set; }
    }

    public interface ISimplifiableViewModel
    {
    }

    public interface ISimplifiable
    {
    }

    public interface IBindingMovable
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Selector
{
    using System.Windows;

    public interface ISelectable
    {
    }

    public interface ISelector
    {
        UIElement ToVisual(ISelectable sender);
        void UpdateVisual(ISelectable sender);
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Commands
{
    public enum ConstraintCondition
    {
        None
    }
}
