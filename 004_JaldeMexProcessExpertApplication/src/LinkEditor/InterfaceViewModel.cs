/*
 * Presents one InstanceInterface as a link-editor tree node that carries a left and a right port,
 * both built through the frame's view-model factory during construction. GetIncompatiblePorts and
 * GetPort work on whichever port is in use: the right one when it is visible, otherwise the left.
 * The incompatibility check compares the two ports' interface models and parent instances. For
 * opposite roles on the same template, it also asks the domain object service whether a link can
 * be created. BringIntoView expands the node's ancestors, selects it and asks the frame's content
 * to scroll to the parent instance.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    #region USING STATEMENTS
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using Application.Queries;
    using CanvasFoundation.Controls;
    using CanvasFoundation.Core.Port;
    using ClientEssentials.UIFramework;
    using FoundationEssentials.DataContracts;
    using Instantiation;
    using Utilities.WPF;
    #endregion
    public class InterfaceViewModel : BaseEntityViewModel, IPortContainer
    {
        private InstanceInterface interfaceModel;
        private PortViewModel leftPort;
        private PortViewModel rightPort;

        public InterfaceViewModel(IViewFrame frame, InstanceInterface instanceInterface)
            : base(frame, instanceInterface)
        {
            interfaceModel = instanceInterface;
            IsInterface = true;
            InitialisePorts();
        }

        public override string Identifier
        {
            get
            {
                // An alias that is null or empty falls back to the model identifier. When both
                // ports have no underlying port, the description replaces either, so both ports
                // must already exist.
                string identity = string.IsNullOrEmpty(interfaceModel.Alias) ? interfaceModel.Identifier : interfaceModel.Alias;
                if (LeftPort.IsNullInterface && RightPort.IsNullInterface)
                {
                    identity = Description;
                }
                return identity;
            }
        }

        public InstanceInterface InterfaceModel
        {
            get
            {
                return interfaceModel;
            }
            set
            {
                interfaceModel = value;
                RaiseViewModelPropertyChanged(() => InterfaceModel);
            }
        }

        public PortViewModel LeftPort
        {
            get
            {
                return leftPort;
            }
            set
            {
                leftPort = value;
                RaiseViewModelPropertyChanged(() => LeftPort);
            }
        }

        public PortProvider PortProvider
        {
            get;
            set;
        }

        public PortViewModel RightPort
        {
            get
            {
                return rightPort;
            }
            set
            {
                rightPort = value;
                RaiseViewModelPropertyChanged(() => RightPort);
            }
        }

        public List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // A source that is not a PortViewModel skips every check, and the destination comes
            // back in the list.
            PortViewModel sourcePort = source as PortViewModel;
            PortViewModel destinationPort = rightPort.Visibility ? RightPort : LeftPort;
            
            if (sourcePort != null)
            {
                // Checks run only when at least one side belongs to the center instance; a pair of
                // non-center instances returns the destination in the list.
                if (sourcePort.ParentInterfaceViewModel.ParentInstanceViewModel.IsCenterNode || destinationPort.ParentInterfaceViewModel.ParentInstanceViewModel.IsCenterNode)
                {
                    // A disabled destination is returned at once. The next test, with && binding
                    // tighter than ||, needs at least one port to be a null interface, plus one of
                    // these: exactly one is null, both share instance and template identifiers, or
                    // their roles are equal. For example, two null interfaces on different
                    // instances with different roles pass on to the opposite-role test.
                    if (!destinationPort.IsEnable)
                    {
                        return new List<DefaultPort> { destinationPort };
                    }
                    // if ports are the same instance, same template 
                    if (sourcePort != null && ((destinationPort.IsNullInterface || sourcePort.IsNullInterface) 
                        && (((InstanceMember)sourcePort.Model).Instance.Identifier == ((InstanceMember)destinationPort.Model).Instance.Identifier 
                        && ((InstanceMember)sourcePort.Model).Instance.Template.Identifier == ((InstanceMember)destinationPort.Model).Instance.Template.Identifier 
                        || destinationPort.IsNullInterface && !sourcePort.IsNullInterface || sourcePort.IsNullInterface && !destinationPort.IsNullInterface || ((InstanceInterface)destinationPort.Model).Role == ((InstanceInterface)sourcePort.Model).Role)))
                    {
                        return new List<DefaultPort> { destinationPort };
                    }
                    // if ports are opposite
                    if (((InstanceInterface)destinationPort.Model).Role != ((InstanceInterface)sourcePort.Model).Role 
                        && ((InstanceInterface)destinationPort.Model).TemplateIdentifier == ((InstanceInterface)sourcePort.Model).TemplateIdentifier 
                        && ((InstanceInterface)destinationPort.Model).TemplateVersion == ((InstanceInterface)sourcePort.Model).TemplateVersion)
                    {
                        // Reached only when the roles differ and the template identifier and
                        // version match. The earlier test returns whenever exactly one port is a
                        // null interface, so a null-interface source here means both are null; it
                        // falls through to the empty list without a query.
                        if (!sourcePort.IsNullInterface)
                        {
                            // The query names the source instance and interface plus a single
                            // destination entry, built from the destination port's parent instance
                            // and interface model.
                            CanCreateLinkArgs argsForcanCreateLink = new CanCreateLinkArgs
                            {
                                SourceInstance = (Instance)sourcePort.ParentInterfaceViewModel.ParentInstanceViewModel.ApplicationInstanceModel,
                                SourceInterface = (InstanceInterface)sourcePort.Model,
                                Destination = new List<Application.Source.Queries.Arguments.InstanceInterfaceInformaion>
                                    {
                                        new Application.Source.Queries.Arguments.InstanceInterfaceInformaion
                                            {
                                                Instance = (Instance)destinationPort.ParentInterfaceViewModel.ParentInstanceViewModel.ApplicationInstanceModel,
                                                InstanceInterface = (InstanceInterface)destinationPort.Model
                                            }
                                    }
                            };

                            // The result must be a ResultObject<object> whose Result is a
                            // List<InstanceInterface>. A non-empty list puts the destination in
                            // the returned list; a failed cast, a null or an empty list ends in
                            // the empty list below.
                            var canCreateLinkResult = Frame.DomainObjectService.ExecuteQuery(new CanCreateLink() { Target = argsForcanCreateLink }).Result as ResultObject<object>;
                            if (canCreateLinkResult != null)
                            {
                                // if a port is compatible, return it
                                var connections = canCreateLinkResult.Result as List<InstanceInterface>;
                                if (connections != null && connections.Count > 0)
                                {
                                    return new List<DefaultPort> { destinationPort };
                                }
                            }
                        }

                        return new List<DefaultPort>();
                    }
                    // Equal roles on two non-null interfaces, or a differing template identifier
                    // or version, land here and return the destination.
                    return new List<DefaultPort> { destinationPort };
                }
            }
            return new List<DefaultPort> { destinationPort };            
        }

        public DefaultPort GetPort(object sender)
        {
            // Uses the same choice as GetIncompatiblePorts, the visible right port or else the
            // left; sender is not read.
            if (!rightPort.Visibility)
            {
                return LeftPort;
            }
            return RightPort;
        }

        #region NOT IMPLEMENTED

        public DefaultPort GetAlternativePort(DefaultPort port)
        {
            return null;
        }

        public List<DefaultPort> GetSourcePorts()
        {
            return null;
        }

        public List<DefaultPort> GetCompatiblePorts(DefaultPort source)
        {
            return null;
        }
        
        #endregion

        /// <summary>
        /// Both ports come from the same interface model and share one extra-info object, differing
        /// only by factory key. This runs after interfaceModel is assigned because it reads
        /// orientation and role. A factory result that is not a PortViewModel leaves that port
        /// null.
        /// </summary>
        private void InitialisePorts()
        {
            PortViewModelExtraInfo extraPortInfo = new PortViewModelExtraInfo { OrientationType = interfaceModel.Orientation, ParentViewModel = this, RoleType = interfaceModel.Role };
            LeftPort = Frame.ViewModelFactory.CreateViewModel(interfaceModel, Frame, "LeftPort", extraPortInfo) as PortViewModel;
            RightPort = Frame.ViewModelFactory.CreateViewModel(interfaceModel, Frame, "RightPort", extraPortInfo) as PortViewModel;
        }

        public void BringIntoView()
        {
            ExpandParentHierarchy(this, true);
            IsSelected = true;
            // Setting IsSelected above already forwards this node to the parent instance's
            // UpdatedSelectedObject. Frame.Content must be a FrameViewModel, or the cast inside
            // the delegate throws.
            DispatchHelper.DispatcherQueueBackground(() => ((FrameViewModel)Frame.Content).BringIntoView(ParentInstanceViewModel));
        }
    }    
}
