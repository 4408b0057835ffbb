/*
 * Presents a Nested model as a graph member with a single side port, and lets the user drop
 * another template on it to replace its target. InitializePorts first works out IsPortA and then
 * calls SetPort, which reads that flag to choose the right or left side and the target role to
 * choose a male or female port. GetPort, GetIncompatiblePorts and GetValidPort all go back to that
 * same side. Model changes to Direction or Target rebuild the port, and changes that touch the
 * banner text raise DisplayInformation. CanDrop checks a drag, and OnDrop passes the source's
 * target template to Update, which hands it to the aggregate view model.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

using JaldeMex.ProcessExpert.CommonDragDropServices;

using JaldeMex.ProcessExpert.Core.Enums;

using System.Windows;

using System.Collections.Generic;



using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels

{

     public class GraphNestedViewModel : GraphMemberViewModel, IPortChild, IRulableViewModel, IIncluded, IBaseTemplateProvider, IDragSource, IGraphElementUpdateable, IFeedbackProvider, IDropHandler, IDropTarget, Contracts.IDirectionableViewModel
     {
        #region Interface

        /// <summary>
        /// True when the model's owner equals the first entry of the context base template's
        /// Elements; it decides which side gets the port.
        /// </summary>
        private bool _isPortA;

        /// <summary>
        /// The cast throws an InvalidCastException if the base model is not a Nested.
        /// </summary>
        public new Nested Model
        {
            get
            {
                return (Nested)base.Model;
            }
        }

        [RaisePropertyChanged]
        public bool IsPortA
        {
            get
            {
                return _isPortA;
            }
            set
            {
                // Notifies only on a real change, so setting the same value again raises nothing.
                if (_isPortA != value)
                {
                    _isPortA = value;
                    RaiseViewModelPropertyChanged("IsPortA");
                }
            }
        }

        /// <summary>
        /// Read-only; when the model raises "Direction", OnModelPropertyChanged rebuilds the port.
        /// </summary>
        public DirectionType Direction
        {
            get
            {
                return Model.Direction;
            }
           
        }


        #region Information banner

        /// <summary>
        /// When the model raises "Target", OnModelPropertyChanged notifies this property again.
        /// </summary>
        public string Type
        {
            get
            {

                return Model.Target.Identifier;

            }
        }

        #endregion

        public RuleType Always
        {
            get
            {
                return this.Model.Always;
            }
        }

        /// <summary>
        /// The cast throws if the graph parent is not a GraphPortViewModel.
        /// </summary>
        public GraphPortViewModel GraphPortViewModel
        {
            get { return (GraphPortViewModel)GraphParent; }
        }

        public override string Description
        {
            get
            {
                return Model.Description;
            }
        }

        public override string DisplayInformation
        {
            get
            {
                // The role text joins the target interface identifier and version with Type, using
                // the invariant culture; the description format below is picked only when
                // Description is neither null nor empty.
                string role = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.Base.Strings.InterfaceVersionRole, Model.Target.Interface.Identifier, Model.Target.Interface.Version, Type);
                if (!string.IsNullOrEmpty(Description))
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.Base.Strings.MsgxDisplayInformationWithDescription, role, Identifier, Description);
                else
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.Base.Strings.MsgxDisplayInformation, role, Identifier);
            }
        }

        #endregion

        public GraphNestedViewModel(Nested model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
        }

        protected override void InitializePorts()
        {
            // This must come before SetPort, because SetPort reads IsPortA to choose a side.
            IsPortA = this.Model.Owner.Equals(Context.BaseTemplate.Elements[0]);

            this.SetPort();
        }



        /// <summary>
        /// Only the chosen side's port is replaced; the other side keeps whatever it held. For
        /// example, with IsPortA true and role Female, RightPort becomes a PortFemaleNested rotated
        /// 180; with IsPortA false and any role other than Female, LeftPort becomes a
        /// PortMaleNested rotated 180. IsPortA is not worked out again here when the direction or
        /// target changes.
        /// </summary>
        private void SetPort()
        {
            var interfaceType = this.Model.Target.Interface.Type;

            if (this.IsPortA)
            {
                if (this.Model.Target.Role != RoleType.Female)
                {
                    this.RightPort = new PortMaleNested(this, interfaceType);
                }

                else
                {
                    this.RightPort = new PortFemaleNested(this, interfaceType);
                    this.RightPort.Rotate = 180;
                }
            }

            else
            {
                if (this.Model.Target.Role != RoleType.Female)
                {
                    this.LeftPort = new PortMaleNested(this, interfaceType);
                    this.LeftPort.Rotate = 180;
                }
               
                else
                {
                    this.LeftPort = new PortFemaleNested(this, interfaceType);
                }
            }
        }

        public void OnCardinalityChanged(uint cardinality)
        {
        }

        private void OnDirectionChanged()
        {
            this.SetPort();
        }

        public void Update(object target)
        {
            // A target that is not a BaseTemplate is passed on as null.
            Context.AggregateViewModel.TryUpdate(this, target as BaseTemplate, false);
        }

        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // The list always holds exactly one port, the active side's, whatever the source is.
            var result = new List<DefaultPort>();
            var port = GetValidPort();
            result.Add(port);
            return result;
        }

        public override DefaultPort GetPort(object sender)
        {
            // Only binding view models get a port; any other sender gets null.
            if (!(sender is GraphBindingViewModel))
                return null;
            return GetValidPort();
        }

        private DefaultPort GetValidPort()
        {
            // Mirrors the side choice in SetPort: right for IsPortA, left otherwise.
            return IsPortA ? RightPort : LeftPort;
        }

        public BaseTemplate GetTargetBaseTemplate()
        {
            return this.Model.Target.Owner;
        }

        #region IDragSource Member

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        #endregion

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Direction")
                OnDirectionChanged();
            // All three properties feed the banner text built in DisplayInformation.
            if (e.PropertyName == "Description" || e.PropertyName == "Identifier" || e.PropertyName == "Target")
                RaiseViewModelPropertyChanged("DisplayInformation");
            if (e.PropertyName == "Target")
            {
                RaiseViewModelPropertyChanged("Type");
                // A new target can carry a different interface type or role, so the port is built
                // again.
                SetPort();
            }
            // The base handler runs after the handling specific to this view model.
            base.OnModelPropertyChanged(sender, e);
        }

        #region IDropInformer Member

        public override DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = CanDrop(dragDropInformation);
            if (!dragStatus.DragDropValid)
            {
                // An invalid status is wrapped again by Helper.InvalidDrag, keeping its message.
                dragStatus = Helper.InvalidDrag(dragStatus.Information);
            }
            return dragStatus;
        }

        #endregion

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Sources that cannot provide a base template are ignored; the drop carries no
            // equality check of its own.
            var baseTemplateProvider = dragDropInformation.DragSource as IBaseTemplateProvider;
            if (baseTemplateProvider == null)
            {
                return;
            }
            Update(baseTemplateProvider.GetTargetBaseTemplate());
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus;
            // When the binder's external-drag handling claims the drag, its status is returned as
            // it is. Otherwise the checks run in order: a null source fails with an empty message,
            // a source that is not a provider fails with the generic message, and a source with
            // the same target template fails with the equal message.
            if (!Helper.ManageExternalDrag(Context.Editor.Graph.Binder, out dragStatus))
            {
                if (dragDropInformation.DragSource == null)
                {
                    dragStatus = Helper.InvalidDrag(string.Empty);
                }
                else
                {
                    var baseTemplateProvider = dragDropInformation.DragSource as IBaseTemplateProvider;
                    if (baseTemplateProvider == null)
                    {
                        dragStatus = Helper.InvalidDrag(string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resources.Base.Strings.MsgxUpdatexErrorxGeneric));
                    }
                    else
                    {
                        var target = baseTemplateProvider.GetTargetBaseTemplate();
                        if (target.Equals(GetTargetBaseTemplate()))
                        {
                            dragStatus = Helper.InvalidDrag(
                                string.Format(
                                    System.Globalization.CultureInfo.CurrentCulture,
                                    Resources.Base.Strings.MsgxUpdatexErrorxEqual));
                        }
                        else
                        {
                            // The template label is built in the invariant culture, while the
                            // messages use the current culture.
                            var template = string.Format(
                                System.Globalization.CultureInfo.InvariantCulture,
                                Resources.Base.Strings.TemplateFormat,
                                target.Identifier,
                                target.Version);
                            dragStatus = Helper.ValidDrag(
                                string.Format(
                                    System.Globalization.CultureInfo.CurrentCulture,
                                    Resources.Base.Strings.MsgxUpdateIncludeTo,
                                    template));
                        }
                    }
                }
            }
            return dragStatus;
        }
     }
}
