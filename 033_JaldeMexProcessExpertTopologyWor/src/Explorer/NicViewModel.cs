/*
 * Grid and explorer view model for a network interface card entity. It reads its description,
 * template identity, version and validity from the card's reference instance. The constructor
 * casts the model to NetworkInterfaceCard, looks up the graphic design and icon from the
 * instance's template, and takes the update-template handler from the frame when the frame holds a
 * FrameViewModel. It subscribes to the reference instance's PropertyChanged, which
 * CleanUpmanagedResources removes again. It also supplies the delete confirmation text, template
 * updates and contextual help.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DataBroker = JaldeMex.ProcessExpert.Data.DataBroker;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ReferenceGridFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;
using BaseEntity = JaldeMex.ProcessExpert.Topology.BaseEntity;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using UpdateReplaceHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    public class NicViewModel : GridEntityViewModel, IUpdateTemplateTarget
    {
        #region Data members

        /// <summary>
        /// Same object as Model, cast once in the constructor so the properties below can reach
        /// ReferenceInstance directly.
        /// </summary>
        private readonly NetworkInterfaceCard nic;

        #endregion

        #region Properties

        public override string Description
        {
            get { return nic.Description; }
        }

        public override string TemplateIdentifier
        {
            get { return nic.ReferenceInstance.Template.Identifier; }
        }

        public override string TemplateVersion
        {
            // Version is converted to its string form on every read.
            get { return nic.ReferenceInstance.Template.Version.ToString(); }
        }

        public override bool IsValid
        {
            get { return nic.ReferenceInstance.IsValid; }
        }

        #endregion Properties

        #region ctor

        public NicViewModel(BaseEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // Throws InvalidCastException if the model is any BaseEntity other than a
            // NetworkInterfaceCard.
            nic = (NetworkInterfaceCard)Model;
            
            // The icon key comes from the graphic design resolved for the template, so cards built
            // from the same template share an icon.
            GraphicDesign = view.Content.Graphics.GetGraphicDesign(nic.ReferenceInstance.Template);
            IconResourceKey = GraphicDesign.GraphicResourceKey;

            // If the frame content is not a FrameViewModel, UpdateTemplateHandler stays null.
            var frameViewModel = Frame.Content as FrameViewModel;
            if (frameViewModel != null)
            {
                UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
            }

            // This handler lets the reference instance keep a reference to this view model until
            // CleanUpmanagedResources unsubscribes it.
            nic.ReferenceInstance.PropertyChanged += ReferenceInstancePropertyChanged;
        }

        private void ReferenceInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards every reference-instance property change, with its original sender and
            // arguments, to the base template-change handling.
            OnTemplateModelPropertyChanged(sender, e);
        }

        #endregion ctor

        /// <summary>
        /// check if current selected items support reference selection
        /// </summary>
        /// <returns></returns>
        public override bool CanShowProperties()
        {
            // Returns false while properties are already being shown, so they are not opened a
            // second time.
            return !IsShowingProperties;
        }

        /// <summary>
        /// finds out if the node can be deleted
        /// </summary>
        /// <returns></returns>
        public override DeleteConfirmationData CanDelete()
        {
            // Every card is reported as deletable, with the confirmation shown, whatever its
            // usage.
            return new DeleteConfirmationData
            {
                CanDelete = true,
                IsVisible = true
            };
        }

        public override string ConfirmationMessage()
        {
            var confirmationMessageBuilder = new StringBuilder();
            // The base message comes first, then the communication device usage text is appended
            // directly after it with no separator added here.
            confirmationMessageBuilder.Append(base.ConfirmationMessage());
            confirmationMessageBuilder.Append(CommunicationMessageFormatter.GetCommunicationDeviceUsageMessage(this));
            return confirmationMessageBuilder.ToString();
        }

        #region IDisposable methods

        protected override void CleanUpmanagedResources()
        {
            // Must mirror the subscription in the constructor, before base cleanup, so the
            // reference instance no longer calls back into a disposed view model.
            nic.ReferenceInstance.PropertyChanged -= ReferenceInstancePropertyChanged;

            base.CleanUpmanagedResources();
        }

        #endregion IDisposable methods

        #region IUpdateTemplateTarget

        public void UpdateTemplate(List<object> allTarget)
        {
            // Passes null as the system and true for both flags, unlike TopologyFolderViewModel,
            // which passes false, true and the root's system.
            UpdateReplaceHelper.DoUpdateTemplate(this, allTarget, true, true, null);
        }

        /// <summary>
        /// Current update template handler to be used instead of the Frame Update Template Handler
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        #endregion IUpdateTemplateTarget

        #region Contextual help

        public override string DisplayTypeName
        {
            get
            {
                return TopologyTextResources.Nic;

            }
        }

        /// <summary>
        /// Returns the context sensitive help provided by this view model
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The warning needs both a MultiSelection request and more than one selected
            // inner-content item. Anything else gets the NIC configuration topic.
            if (invokeContext == ContextualHelpInvokeContext.MultiSelection)
            {
                if (GetInnerContentSelectedItemCount() > 1)
                {
                    return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Warning);
                }
            }
            return new HelpContext("TE.StationNodeNicConfiguration", false, "");
        }

        #endregion
    }
}
