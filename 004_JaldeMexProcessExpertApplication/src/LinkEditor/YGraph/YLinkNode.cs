/*
 * Builds the canvas node for an instance in the link editor and decides which of its ports become
 * edge-capable graph ports. CreatePorts gathers port view models from the node's null interfaces
 * and from its element and interface children. AddPort then sorts each one into left-aligned input
 * ports or right-aligned output ports. CreatePort reuses a port already bound on the owning graph
 * when one exists, otherwise makes a new link port, and then lets that port build its child ports
 * recursively. Location reads and writes go through the instance view model's graphical position.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph
{
    public class YLinkNode : YNodeBase
    {
        #region Constructors

        public YLinkNode(YBaseGraph canvas)
            : base(canvas)
        {
        }

        #region Overrides of YNodeBase

        public override Point GetLocation()
        {
            // Assumes the view model is an InstanceViewModel.
            return (ViewModel as InstanceViewModel).GraphicalPosition;
        }

        protected override void AddPort(object portViewModel)
        {
            // The list is chosen by side, not by the direction in the type name: left in and left
            // out ports both go to InputPorts, and right ones go to OutputPorts. Left and right
            // in/out ports are skipped unless edge creation is allowed and they are enabled, while
            // group ports get no such check. Types not listed are ignored.
            switch (portViewModel)
            {
                case LeftInPortViewModel leftInPortViewModel when !leftInPortViewModel.AllowEdgeCreation || !leftInPortViewModel.IsEnable:
                    break;
                case LeftInPortViewModel leftInPortViewModel:
                    InputPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, leftInPortViewModel, leftInPortViewModel.ParentInterfaceViewModel));
                    break;
                case LeftOutPortViewModel leftOutPortViewModel when !leftOutPortViewModel.AllowEdgeCreation || !leftOutPortViewModel.IsEnable:
                    break;
                case LeftOutPortViewModel leftOutPortViewModel:
                    InputPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, leftOutPortViewModel, leftOutPortViewModel.ParentInterfaceViewModel));
                    break;
                case RightOutPortViewModel rightOutPortViewModel when !rightOutPortViewModel.AllowEdgeCreation || !rightOutPortViewModel.IsEnable:
                    break;
                case RightOutPortViewModel rightOutPortViewModel:
                    OutputPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, rightOutPortViewModel.ParentInterfaceViewModel));
                    break;
                case RightInPortViewModel rightInPortViewModel when !rightInPortViewModel.AllowEdgeCreation || !rightInPortViewModel.IsEnable:
                    break;
                case RightInPortViewModel rightInPortViewModel:
                    OutputPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, rightInPortViewModel.ParentInterfaceViewModel));
                    break;
                case GroupLeftPortViewModel groupLeftPortViewModel:
                    InputPorts.Add(CreatePort(PortDirection.InPort, PortAlignment.Left, groupLeftPortViewModel, groupLeftPortViewModel.ParentViewModel));
                    break;
                case GroupRightPortViewModel groupRightPortViewModel:
                    OutputPorts.Add(CreatePort(PortDirection.OutPort, PortAlignment.Right, portViewModel as DefaultPort, groupRightPortViewModel.ParentViewModel));
                    break;
            }
        }

        public override void SetLocation(Point location, bool saveChange = true)
        {
            if (ViewModel is IGraphicalPosition graphicalPosition)
            {
                graphicalPosition.GraphicalPosition = location;
                // Sets the property and also passes the same point to the update method. Location
                // is set afterwards in every case, even when the view model lacks
                // IGraphicalPosition.
                graphicalPosition.UpdateGraphicalPosition(location);
            }

            Location = location;
        }

        protected override YPortBase CreatePort(PortDirection direction, PortAlignment alignment, DefaultPort portTemplate, object portViewModel)
        {
            // The graph port's ViewModel is the parent interface or view model passed in, while
            // the port view model itself becomes PortTemplate.
            var portGraph = Owner.GetBindedPort(ViewModel, portViewModel, direction, alignment) as YLinkPort;

            if (portGraph == null)
            {
                portGraph = new YLinkPort(Canvas)
                            {
                                Owner = this,
                                Direction = direction,
                                Alignment = alignment,
                                PortTemplate = portTemplate,
                                ViewModel = portViewModel
                            };
            }
            else
            {
                // A reused port keeps its direction, alignment and view model; only its owner and
                // template are refreshed.
                portGraph.Owner = this;
                portGraph.PortTemplate = portTemplate;
            }

            // Child ports follow the direction: input ports descend through left ports, and output
            // ports through right ports.
            if (direction == PortDirection.InPort)
            {
                portGraph.CreateInputPorts();
            }
            else
            {
                portGraph.CreateOutputPorts();
            }

            return portGraph;
        }

        protected override void CreatePorts()
        {
            var graphNode = (InstanceViewModel)ViewModel;

            // Null-interface ports are added before child ports, so they come first in the input
            // and output lists.
            AddNullInterfacePort(graphNode);

            // Children that are neither element nor interface view models contribute no ports.
            foreach (var portViewModel in graphNode.Children)
            {
                if (portViewModel is ElementViewModel elementViewModel)
                {
                    if (elementViewModel.LeftPort != null)
                    {
                        AddPort(elementViewModel.LeftPort);
                    }

                    if (elementViewModel.RightPort != null)
                    {
                        AddPort(elementViewModel.RightPort);
                    }
                }
                else if (portViewModel is InterfaceViewModel interfaceViewModel)
                {
                    if (interfaceViewModel.LeftPort != null)
                    {
                        AddPort(interfaceViewModel.LeftPort);
                    }

                    if (interfaceViewModel.RightPort != null)
                    {
                        AddPort(interfaceViewModel.RightPort);
                    }
                }
            }

            // Runs only after the port lists are filled.
            base.CreatePorts();
        }

        #endregion Overrides of YNodeBase

        private void AddNullInterfacePort(NodeViewModel graphNode)
        {
            if (graphNode.NullInterfaceA != null)
            {
                // Null-interface ports also require Visibility, which AddPort does not check for
                // child ports.
                if (graphNode.NullInterfaceA.LeftPort != null && graphNode.NullInterfaceA.LeftPort.Visibility
                    && graphNode.NullInterfaceA.LeftPort.IsEnable)
                {
                    AddPort(graphNode.NullInterfaceA.LeftPort);
                }

                if (graphNode.NullInterfaceA.RightPort != null && graphNode.NullInterfaceA.RightPort.Visibility
                    && graphNode.NullInterfaceA.RightPort.IsEnable)
                {
                    AddPort(graphNode.NullInterfaceA.RightPort);
                }
            }

            if (graphNode.NullInterfaceB != null)
            {
                if (graphNode.NullInterfaceB.LeftPort != null && graphNode.NullInterfaceB.LeftPort.Visibility
                    && graphNode.NullInterfaceB.LeftPort.IsEnable)
                {
                    AddPort(graphNode.NullInterfaceB.LeftPort);
                }

                if (graphNode.NullInterfaceB.RightPort != null && graphNode.NullInterfaceB.RightPort.IsEnable
                    && graphNode.NullInterfaceB.RightPort.Visibility)
                {
                    AddPort(graphNode.NullInterfaceB.RightPort);
                }
            }
        }

        #endregion Constructors
    }
}
