/*
 * Presents one service handler as a grid entry, reading its description, template identity,
 * version and validity from the handler's reference instance. The constructor resolves the graphic
 * design from the frame's graphics and takes the template update handler from the frame view model
 * when there is one. It subscribes to the reference instance's property changes and forwards them
 * to the template-change logic; cleanup removes that subscription. The delete confirmation adds
 * physical resource usage to the base message, and template updates go to the shared helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
using JaldeMex.ProcessExpert.Topology;
using BaseEntity = JaldeMex.ProcessExpert.Topology.BaseEntity;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Instantiation;
using System.Globalization;
using System.Linq;
using System.Text;
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class ServiceHandlerViewModel : GridEntityViewModel, IUpdateTemplateTarget
    {
        private readonly ServiceHandler serviceHandlerModel;

        public override string Description
        {
            get
            {
                return this.serviceHandlerModel.Description;
            }
        }

        public override string TemplateIdentifier
        {
            get
            {
                return this.serviceHandlerModel.ReferenceInstance.Template.Identifier;
            }
        }

        public override string TemplateVersion
        {
            get
            {
                return this.serviceHandlerModel.ReferenceInstance.Template.Version.ToString();
            }
        }

        public override bool IsValid
        {
            get
            {
                return this.serviceHandlerModel.ReferenceInstance.IsValid;
            }
        }

        public ServiceHandlerViewModel(BaseEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // Model must be a ServiceHandler; otherwise the cast throws. The template properties
            // also assume ReferenceInstance and its Template are set.
            serviceHandlerModel = (ServiceHandler)Model;
            GraphicDesign = view.Content.Graphics.GetGraphicDesign(this.serviceHandlerModel.ReferenceInstance.Template);
            IconResourceKey = GraphicDesign.GraphicResourceKey;
            // If the frame content is not a FrameViewModel, UpdateTemplateHandler stays null.
            if (Frame.Content is FrameViewModel)
            {
                FrameViewModel frameViewModel = Frame.Content as FrameViewModel;
                UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
            }
            // This handler holds a reference from the model to this view model until
            // CleanUpmanagedResources removes it.
            serviceHandlerModel.ReferenceInstance.PropertyChanged += this.ReferenceInstancePropertyChanged; 
        }

        private void ReferenceInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnTemplateModelPropertyChanged(sender, e); 
        }

        protected override void CleanUpmanagedResources()
        {
            serviceHandlerModel.ReferenceInstance.PropertyChanged -= this.ReferenceInstancePropertyChanged; 
            base.CleanUpmanagedResources(); 
        } 

        /// <summary>
        /// Returns false while properties are already being shown, so they cannot be opened twice.
        /// </summary>
        public override bool CanShowProperties()
        {
            return !IsShowingProperties;
        }

        /// <summary>
        /// Deletion is always allowed and the confirmation is always shown.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData { CanDelete = true, IsVisible = true };
        }

        /// <summary>
        /// The base message is returned unchanged when no physical resource usage is found;
        /// otherwise a blank line, the mapped-service line with this identifier, and the usage text
        /// are appended.
        /// </summary>
        public override string ConfirmationMessage()
        {
            StringBuilder stb = new StringBuilder();
            stb.Append(base.ConfirmationMessage());
            string physicalResources = CommunicationMessageFormatter.GetPhysicalResourceUsageMessage(this);
            if (!string.IsNullOrWhiteSpace(physicalResources))
            {
                stb.AppendLine();
                stb.AppendLine(string.Format(CultureInfo.InvariantCulture, TopologyTextResources.ServiceMappedMessage,this.Identifier));
                stb.Append(physicalResources);
            }

            return stb.ToString();
        }

        /// <summary>
        /// Passes this entry and all targets to the shared helper with fixed flags and a null last
        /// argument.
        /// </summary>
        public void UpdateTemplate(List<object> allTarget)
        {
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget, true, true, null);
        }

        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }
    }
}
