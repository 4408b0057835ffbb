using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Model
{
    /// <summary>
    /// Represents a node in the template graph of templatization work area.
    /// </summary>
    public class YTemplateNode : YNodeBase, ISimplifiable
    {
        /// <summary>
        /// Gets the identifier of model object displayed by this node.
        /// </summary>
        public override string Identifier
        {
            get
            {
                var identifier = string.Empty;

                // for block node identifier is internalIdentifier of the block
                if (this.IsBlockNode)
                {
                    // Block nodes use the block's identifier; non-block nodes use the element's
                    // identifier; anything else gives an empty string.
                    identifier = (this.ViewModel as GraphBlockViewModel).Identifier;
                }

                // for nonblock node identifier is internalIdentifier of defaultPort
                else if (this.IsNonBlockNode)
                {
                    identifier = (this.ViewModel as GraphElementViewModel).Identifier;
                }
                else
                {
                    identifier = string.Empty;
                }

                return identifier;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the node is of nonblock node type or not
        /// </summary>
        private bool IsNonBlockNode
        {
            get
            {
                var graphElVm = this.ViewModel as GraphElementViewModel;
                // A node counts as non-block only when its view model is a graph element and also
                // a link element whose default port is a templatization port.
                var defaultPort = (this.ViewModel as GraphLinkElementViewModel)?.DefaultPort as PortTemplatization;

                return graphElVm != null && defaultPort != null;
            }           
        }

        public override bool IsBlockNode
        {
            get { return this.ViewModel is GraphBlockViewModel; }
        }

        /// <summary>
        /// Checks whether the object can simplify
        /// </summary>
        /// <returns>Always true.</returns>
        public bool CanSimplify()
        {
            return true;
        }

        /// <summary>
        /// Returns the location of the node
        /// </summary>
        /// <returns>Returns the location as Point type</returns>
        public override Point GetLocation()
        {
            var nodePosition = (this.ViewModel as GraphElementViewModel).Position;
            var location = new Point(nodePosition.X, nodePosition.Y);

            // Port view models are drawn offset by 30 on both axes; for example a stored position
            // of (100, 50) yields (130, 80).
            if (this.ViewModel is GraphPortViewModel)
            {
                location.X += 30;
                location.Y += 30;
            }

            return location;
        }

        /// <summary>
        /// Checks whether node can be moved or not.
        /// </summary>
        /// <returns>Returns true if node is allowed to move otherwise false.</returns>
        public override bool CanMove()
        {
            var canMove = false;

            // Port view models never move on their own; every other view model can.
            if (this.ViewModel is GraphPortViewModel)
            {
                canMove = false;
            }
            else
            {
                canMove = true;
            }

            return canMove;
        }

        /// <summary>
        /// Sets the location of the node.
        /// If location (0,0) , then it is considered as not having a graphical
        /// position yet, so it is assigned to the graphical location, i.e. the yWorks' graph location.
        /// The saveChange parameter represents whether the location model should be updated with the new location.
        /// The new location may be needed to be updated in the model everytime, even if location moved is (0,0),
        /// because the model will be generated the moment this method is called and hence, that moment's location is needed
        /// to be updated in the model.
        /// </summary>
        /// <param name="location">The new location of the node.</param>
        /// <param name="saveChange">Whether the location is also saved in the data model.</param>
        public override void SetLocation(Point location, bool saveChange = true)
        {
            // save location in node member (of yworks)
            this.Location = location;

            if (saveChange)
            {
                // save location in the data model
                this.SaveLocation(location);
            }

            // if node not initialized graphically, then we are considering that it went to (0,0). Only after drawing the node, the values will be updated.
            if (this.Location.Equals(new Point(0, 0)))
            {
                this.SaveGraphicalLocation();
                return;
            }

            // bring the node into the drawing area, so unregister it from parent.
            if (this.MoveWithParent != null)
            {
                // Once the node has a real position it is taken out of its parent's dependents, so
                // later moves of the parent no longer drag it along.
                this.UnregisterAsDependentOf(this.MoveWithParent);
            }
        }

        private void SaveLocation(Point location)
        {
            var viewModel = this.ViewModel as IGraphicalPosition;
            if (viewModel != null)
            {
                GraphBaseTemplateEditor.Move(viewModel, location);
            }
        }

        /// <summary>
        /// Saves the graphical location of the node
        /// </summary>
        protected override void SaveGraphicalLocation()
        {
            // This guard makes the copy happen only while the node is unplaced; a real location is
            // never overwritten from the layout.
            if (this.Location.Equals(new Point(0, 0)))
            {
                var viewModel = this.ViewModel as IGraphicalPosition;
                if (viewModel != null && this.Node != null)
                {
                    // Node may still be null before the node is drawn, in which case nothing is
                    // stored.
                    viewModel.GraphicalPosition = new Point(this.Node.Layout.X, this.Node.Layout.Y);
                }
            }
        }

        /// <summary>
        /// This method is called by the accordion layout algorithm to determine if the node can move with its parent object.
        /// </summary>
        /// <returns>true if the node can move with its parent</returns>
        protected override bool CanMoveWithParent(YNodeBase parent)
        {
            var canMoveWithParent = false;

            // check if the node is a child of block node
            if (parent != null && 
                parent.IsBlockNode && 
                (((YGraphItemBase)parent).ViewModel as GraphBlockViewModel).ShowHeaderOnly)
            {
                canMoveWithParent = false;
            }
            else
            {
                // GraphParameterViewModel represents INPUT/OUTPUT, only those can be drawn as child node
                // GraphInputValueViewModel is exception here because in templates, for an input value member,
                // the input value is shown as a child (ouside template edge labels are not yet available)
                canMoveWithParent = (this.ViewModel is GraphParameterViewModel || 
                                     this.ViewModel is GraphInputValueViewModel) &&
                                     this.Location.Equals(new Point(0, 0));
            }

            return canMoveWithParent;
        }

        /// <summary>
        /// This method is called by the accordion layout algorithm to determine whether the child node can be positioned
        /// to a place under the source graph node targetNode and below the source port sourcePort.
        /// </summary>
        /// <param name="targetNode">The (graph) node that owns the source port</param>
        /// <param name="sourcePort">The (model) port to use as distance origin</param>
        /// <returns>true if the child can be repositioned, false otherwise</returns>
        public override bool CanReposition(YNodeBase targetNode, YPortBase sourcePort)
        {
            // Repositioning also requires the source port to have exactly one outgoing edge, so a
            // child is placed below a port only when that port feeds it alone.
            return this.CanMoveWithParent(targetNode) && sourcePort.OutgoingGraphicalEdges.Count == 1;
        }

        public YTemplateNode(YBaseGraph canvas)
            : base(canvas)
        {
        }

        /// <summary>
        /// Adds the port.
        /// </summary>
        /// <param name="portViewModel">The port view model.</param>
        protected override void AddPort(object portViewModel)
        {
            // Both casts run on the same object; a value that is a member but not directionable is
            // routed to the non-directionable handler.
            var directionableMember = portViewModel as IDirectionableViewModel;
            var memberViewModel = portViewModel as GraphMemberViewModel;
            if (memberViewModel != null)
            {             
                // Note:Only exploded compartments will have an IDirectionableViewModel until now in templatization. 
                // In parser there was an exception case of directionableMembers = null when the graphItemBase is non block Node
                if (directionableMember == null)
                {
                    this.HandleNonDirectionablePin(portViewModel, memberViewModel);
                    return;
                }

                var transformViewModel = this.ViewModel as GraphTransformViewModel;
                var graphExposedPortviewModel = portViewModel as GraphExposedPortViewModel;

                // If the member is an input pin.
                if (directionableMember.Direction == DirectionType.INPUT)
                {
                    this.HandleInputPin(portViewModel, memberViewModel, transformViewModel, graphExposedPortviewModel);
                }

                // If the member is an output pin.
                else if (directionableMember.Direction == DirectionType.OUTPUT)
                {
                    this.HandleOutputPin(portViewModel, memberViewModel, transformViewModel, graphExposedPortviewModel);
                }

                // if the member is IN_OUT member.
                else if (directionableMember.Direction == DirectionType.IN_OUT)
                {
                    // Any other direction value adds no port at all.
                    this.HandleInOutPin(portViewModel, memberViewModel);
                }
            }
        }

        private void HandleInputPin(object portViewModel, 
            GraphMemberViewModel memberViewModel, 
            GraphTransformViewModel transformViewModel, GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Optional rule on an exposed port takes precedence over the direction-based layout
            // below: only one right-side port is created and the left port is ignored.
            if (this.IsOptional(graphExposedPortviewModel))
            {
                // For optional pins: We create the port on the right only.
                this.OutputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
                return;
            }

            // A required, exploded exposed port gets both sides, each created only if that side
            // exists; a member with neither port adds nothing.
            if (this.IsRequiredExploded(graphExposedPortviewModel))
            {
                if (memberViewModel.LeftPort != null)
                {
                    this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
                }

                if (memberViewModel.RightPort != null)
                {
                    this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
                }

                return;
            }

            if (memberViewModel.RightPort is PortInterface)
            {
                // When the right port is an interface port, the port goes into the input list but
                // is aligned to the right with INPUT direction.
                this.InputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
            }
            else if (this.HasOnlyRightPort(memberViewModel))
            {
                // For input pins, if it's just one pin, it's an output pin here. 
                // We create the port on the right only.
                this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
            }
            else
            {
                // For input pins with left port, check if it's a transform, and see the direction.
                if (memberViewModel.LeftPort != null)
                {
                    if (transformViewModel == null)
                    {
                        // Without a transform the left port of an input member is drawn on the
                        // left side as an OUTPUT-direction port, so links leave the node towards
                        // the left.
                        this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
                    }
                    else
                    {
                        if (transformViewModel.FromBtoA)
                        {
                            // A transform running from B to A mirrors the layout, so the left port
                            // of an input member is placed on the right side while keeping its
                            // OUTPUT direction.
                            this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.RIGHT, memberViewModel.LeftPort, portViewModel));
                        }
                        else
                        {
                            this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
                        }
                    }
                }
            }
        }

        private bool HasOnlyRightPort(GraphMemberViewModel memberViewModel)
        {
            return memberViewModel.LeftPort == null && memberViewModel.RightPort != null;
        }

        private bool IsOptional(GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Unlike IsOptionalExploded, this ignores IsExploded, so every MAY exposed input port
            // takes the right-only branch.
            return graphExposedPortviewModel != null && graphExposedPortviewModel.LeftRight == RuleType.MAY;
        }

        private bool IsRequiredExploded(GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Requires both MUST_BE and IsExploded; a MUST_BE port that is not exploded falls
            // through to the general input layout.
            return graphExposedPortviewModel != null && graphExposedPortviewModel.LeftRight == RuleType.MUST_BE && 
                graphExposedPortviewModel.IsExploded;
        }

        private void HandleOutputPin(object portViewModel,
            GraphMemberViewModel memberViewModel,
            GraphTransformViewModel transformViewModel, GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Required rule on an exposed output port creates a single left-side port; LeftPort is
            // passed as is, so this branch relies on it being set.
            if (this.IsRequired(graphExposedPortviewModel))
            {
                // For required pins: We create the port on the left only.
                this.InputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));

                return;
            }

            // An optional, exploded exposed output port gets both sides, each created only if that
            // side exists.
            if (this.IsOptionalExploded(graphExposedPortviewModel))
            {
                if (memberViewModel.LeftPort != null)
                {
                    this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
                }

                if (memberViewModel.RightPort != null)
                {
                    this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
                }

                return;
            }

            if (memberViewModel.LeftPort is PortInterface)
            {
                // This branch passes the left interface port as the template; the port is added to
                // the input list on the left side.
                this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
            }
            else if (this.HasOnlyLeftPort(memberViewModel))
            {
                // For output pins, if it's just one pin, it's an input pin here.
                // We create the port on the left only.
                this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
            }
            else
            {
                // For output pins with right port, check if it's a transform, and see the direction.
                if (memberViewModel.RightPort != null)
                {
                    if (transformViewModel == null)
                    {
                        this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
                    }
                    else
                    {
                        if (transformViewModel.FromBtoA)
                        {
                            // Mirror of the input case: for a B-to-A transform the right port of
                            // an output member is placed on the left side, still as an
                            // INPUT-direction port.
                            this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.LEFT, memberViewModel.RightPort, portViewModel));
                        }
                        else
                        {
                            this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
                        }
                    }
                }
            }
        }

        private bool HasOnlyLeftPort(GraphMemberViewModel memberViewModel)
        {
            return memberViewModel.RightPort == null && memberViewModel.LeftPort != null;
        }

        private bool IsRequired(GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Unlike IsRequiredExploded, this ignores IsExploded, so every MUST_BE exposed output
            // port takes the left-only branch.
            return graphExposedPortviewModel != null && graphExposedPortviewModel.LeftRight == RuleType.MUST_BE;
        }

        private bool IsOptionalExploded(GraphExposedPortViewModel graphExposedPortviewModel)
        {
            // Requires both MAY and IsExploded; a MAY port that is not exploded falls through to
            // the general output layout.
            return graphExposedPortviewModel != null && 
                graphExposedPortviewModel.LeftRight == RuleType.MAY && graphExposedPortviewModel.IsExploded;
        }

        /// <summary>
        /// An in/out member gets one port per existing side: left as OUTPUT into the input list,
        /// right as INPUT into the output list.
        /// </summary>
        private void HandleInOutPin(object portViewModel, GraphMemberViewModel memberViewModel)
        {
            if (memberViewModel.LeftPort != null)
            {
                this.InputPorts.Add(this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel));
            }

            if (memberViewModel.RightPort != null)
            {
                this.OutputPorts.Add(this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel));
            }
        }

        private void HandleNonDirectionablePin(object portViewModel, GraphMemberViewModel memberViewModel)
        {
            if (portViewModel is GraphCompartmentViewModel)
            {
                // The compartment's own collection is watched so that later additions and removals
                // of its children update this node's ports.
                this.RegisterPortCollectionChangeEvent((GraphCompartmentViewModel)memberViewModel);
            }

            if (memberViewModel.LeftPort != null)
            {
                var inputPort = this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, memberViewModel.LeftPort, portViewModel);

                // Create the port only if the port subtree is not empty.
                // The delete operation doesn't delete the port, especially in the case of input values.
                if (inputPort.InputChildPorts.Count > 0)
                {
                    this.InputPorts.Add(inputPort);
                }
            }

            if (memberViewModel.RightPort != null)
            {
                var outputPort = this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, memberViewModel.RightPort, portViewModel);

                // Create the port only if the port subtree is not empty. 
                // The delete operation doesn't delete the port, especially in the case of input values.
                if (outputPort.OutputChildPorts.Count > 0)
                {
                    this.OutputPorts.Add(outputPort);
                }
            }
        }

        /// <summary>
        /// Creates the port.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="portTemplate">The port template.</param>
        /// <param name="portViewModel">The port view model.</param>
        /// <returns>The bound port if one exists, otherwise a new port.</returns>
        protected override YPortBase CreatePort(PortDirection direction, 
            PortAlignment alignment, DefaultPort portTemplate, object portViewModel)
        {
            // A port already bound to this view model pair, direction and alignment is reused and
            // re-parented to this node rather than recreated, so existing bindings survive a
            // rebuild.
            var port = this.Owner.GetBindedPort(this.ViewModel, portViewModel, direction, alignment) as YTemplatePort;
            if (port == null)
            {
                port = new YTemplatePort(this.Canvas)
                {
                    Parent = null,
                    Owner = this,
                    Direction = direction,
                    Alignment = alignment,
                    PortTemplate = portTemplate,
                    ViewModel = portViewModel
                };
            }
            else
            {
                ((YGraphItemBase)port).Canvas = this.Canvas;
                // A reused port may belong to another node or parent, so ownership and template
                // are reset here; Direction, Alignment and ViewModel already match from the
                // lookup.
                port.Parent = null;
                port.Owner = this;
                port.PortTemplate = portTemplate;
            }

            // creates an instance (nested ports inclusive) required by yworks API while updating the graph for each port
            if (direction == PortDirection.OUTPUT)
            {
                port.CreateInputPorts();
            }
            else
            {
                port.CreateOutputPorts();
            }

            return port;
        }

        /// <summary>
        /// Creates the ports.
        /// </summary>
        protected override void CreatePorts()
        {
            if (this.IsBlockNode)
            {
                // test whether block is ExtendedCompartment and create ports
                var extendedPortViewModel = this.ViewModel as GraphExtendedPortViewModel;
                if (extendedPortViewModel != null)
                {
                    // An extended port view model gets its interface port first, before the member
                    // ports found by walking the tree.
                    this.CreateInterfacePort(extendedPortViewModel);
                }

                // creating ports by traveling the view model tree
                var graphBlockObj = this.ViewModel as GraphBlockViewModel;
                // CollectionAdapter is used without a null check just before, so this test only
                // guards an adapter that exists but has no collection.
                if (graphBlockObj.CollectionAdapter != null && graphBlockObj.CollectionAdapter.Collection != null)
                {
                    this.CreatePortsTree(graphBlockObj);
                }
            }
            else if (this.IsNonBlockNode)
            {
                // IsNonBlockNode already ensured the view model is a link element with a
                // templatization default port, so defaultPort is not null here.
                var defaultPort = (this.ViewModel as GraphLinkElementViewModel)?.DefaultPort as PortTemplatization;
                var outputPort = this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, defaultPort, this.ViewModel);
                this.OutputPorts.Add(outputPort);
            }
            else
            {
                // Reaching this means the view model is neither a block nor a non-block node, and
                // port creation fails loudly instead of leaving the node without ports.
                throw new NotImplementedException();
            }

            // Runs after the lists are filled so the base class works with the full set of ports.
            base.CreatePorts();
        }

        /// <summary>
        /// Creates the ports tree.
        /// </summary>
        /// <param name="graphBlockObj">block object</param>
        private void CreatePortsTree(GraphBlockViewModel graphBlockObj)
        {
            // register any add/delete operations on ports after ports are created
            this.RegisterPortCollectionChangeEvent(graphBlockObj);

            foreach (var drawableObj in graphBlockObj.CollectionAdapter.Collection)
            {
                var compartmentObj = drawableObj as GraphCompartmentViewModel;

                // Direct children that are not compartments become ports themselves; compartments
                // are expanded one level and their children become ports.
                if (compartmentObj == null)
                {
                    this.AddPort(drawableObj);
                    continue;
                }

                // register any add/delete operations on ports after ports are created
                this.RegisterPortCollectionChangeEvent(compartmentObj);
                foreach (var compartmentChildObject in compartmentObj.CollectionAdapter.Collection)
                {
                    this.AddPort(compartmentChildObject);
                }
            }
        }

        /// <summary>
        /// Creates the port for exposed ports
        /// </summary>
        /// <param name="extendedPortVm"> extensible port view model</param>
        private void CreateInterfacePort(GraphExtendedPortViewModel extendedPortVm)
        {
            YPortBase extendedPort;

            // create the port and bind with view model
            if (extendedPortVm.BindingFromLeft)
            {
                extendedPort = this.CreatePort(PortDirection.INPUT, PortAlignment.RIGHT, extendedPortVm.DefaultPort, extendedPortVm);
                this.OutputPorts.Add(extendedPort);
            }
            else
            {
                extendedPort = this.CreatePort(PortDirection.OUTPUT, PortAlignment.LEFT, extendedPortVm.DefaultPort, extendedPortVm);
                this.InputPorts.Add(extendedPort);
            }
        }

        /// <summary>
        /// Registers port creation and deletion event
        /// </summary>
        /// <param name="graphBlockObj">block view model</param>
        private void RegisterPortCollectionChangeEvent(GraphBlockViewModel graphBlockObj)
        {
            if (graphBlockObj != null)
            {
                if (graphBlockObj.CollectionAdapter != null)
                {
                    if (graphBlockObj.CollectionAdapter.Collection != null)
                    {
                        // Remove and then add the event handler.
                        // The event handler needs to be registered once during block creation and once during block updation.
                        // If added twice, then the event handler will be called twice and hence, the updation will happen twice, when changes happen.
                        graphBlockObj.CollectionAdapter.Collection.CollectionChanged -= this.OnPortCollectionChanged;
                        graphBlockObj.CollectionAdapter.Collection.CollectionChanged += this.OnPortCollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Registers port creation and deletion event
        /// </summary>
        /// <param name="compartmentObj"> compartment view model</param>
        private void RegisterPortCollectionChangeEvent(GraphCompartmentViewModel compartmentObj)
        {
            // handle collection changes for mobile ports
            // the condition filters the eventhandling of explodeable compartments at treeview only
            if ((this.ViewModel is GraphIncludedPortViewModel || this.ViewModel is GraphExtendedPortViewModel) &&
                 compartmentObj != null && compartmentObj.CollectionAdapter != null && compartmentObj.CollectionAdapter.Collection != null)
            {
                // Remove and then add the event handler.
                // The event handler needs to be registered once during block creation and once during block updation.
                // If added twice, then the event handler will be called twice and hence, the updation will happen twice, when changes happen.
                compartmentObj.CollectionAdapter.Collection.CollectionChanged -= this.OnPortCollectionChanged;
                compartmentObj.CollectionAdapter.Collection.CollectionChanged += this.OnPortCollectionChanged;
            }
        }

        /// <summary>
        /// Finds the deleted ports.
        /// </summary>
        /// <param name="portViewModel">The port view model.</param>
        /// <returns>The ports that belong to the deleted view model.</returns>
        protected override List<YPortBase> FindDeletedPorts(object portViewModel)
        {
            var deletedPorts = new List<YPortBase>();

            // if the old port and the new port doesn't belong to compartment type, then they are data model or transform
            // for data model port(input/output port), the port is a leaf and will not have any child ports tied to it.
            // for transform(unary/binary formula), the port is a node in the tree, however since the no operation operation is not allowed on nodes
            //  (only the leaf ports can be deleted), the port wont have any child ports.
            if (!(portViewModel is GraphCompartmentViewModel))
            {
                deletedPorts = base.FindDeletedPorts(portViewModel);
            }
            else
            {
                // compartments can have childports.
                // From the existing ports, those whose view models are children of the compartment view model
                // are considered as the deleted ports.
                // get the existing port instances in the node
                var oldPorts = this.GetPorts(true);

                // get the child view models of the compartment
                var childPortViewModels = ((GraphCompartmentViewModel)portViewModel).CollectionAdapter.Collection;

                // a port whose view model is a child of the compartment is considered as a deleted port.
                deletedPorts = oldPorts.FindAll(port => childPortViewModels.Contains(port.ViewModel as GraphObject));
            }

            return deletedPorts;
        }

        /// <summary>
        /// Removes the collectionChanged event
        /// </summary>
        public override void Dispose()
        {
            // Deregister - (removal of event)
            if (this.IsBlockNode)
            {
                var block = this.ViewModel as GraphBlockViewModel;
                if (block != null)
                {
                    // Handlers are removed from each compartment and from the block collection,
                    // matching the places where CreatePortsTree attached them.
                    if (block.CollectionAdapter != null && block.CollectionAdapter.Collection != null)
                    {
                        foreach (var obj in block.CollectionAdapter.Collection)
                        {
                            var compartmentObj = obj as GraphCompartmentViewModel;
                            if (compartmentObj != null)
                            {
                                if (compartmentObj.CollectionAdapter != null)
                                {
                                    if (compartmentObj.CollectionAdapter.Collection != null)
                                    {
                                        compartmentObj.CollectionAdapter.Collection.CollectionChanged -= this.OnPortCollectionChanged;
                                    }
                                }
                            }
                        }

                        block.CollectionAdapter.Collection.CollectionChanged -= this.OnPortCollectionChanged;
                    }
                }
            }

            base.Dispose();
        }
    }
}
