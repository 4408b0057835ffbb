/*
 * Shows a logical Ethernet network as a grid row whose description, template identifier, template
 * version and validity are read live from the network's reference instance. The constructor
 * subscribes to that reference instance's property changes so template and validity bindings
 * refresh, and CleanUpmanagedResources removes the subscription. This row supports the properties
 * editor and is always deletable, warning when nodes are still connected. It takes part in
 * template updates through the handler taken from the frame content and gives its own help topic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Export;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Controls.FrameworkExtensions;
using JaldeMex.ProcessExpert.Core.Commands.Interfaces;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
using JaldeMex.ProcessExpert.Utilities.Cloning;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class LogicalEthernetNetworkViewModel : GridEntityViewModel, IUpdateTemplateTarget, IMultiExport
    {
        /// <summary>
        /// Model cast once in the constructor; each override and the event subscription go through
        /// it.
        /// </summary>
        private readonly LogicalEthernetNetwork refInstance;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get { return refInstance.Description; }
        }

        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <value>The template identifier.</value>
        public override string TemplateIdentifier
        {
            get { return refInstance.ReferenceInstance.Template.Identifier; }
        }

        /// <summary>
        /// Gets the template version.
        /// </summary>
        /// <value>The template version.</value>
        public override string TemplateVersion
        {
            // Version is turned to text with its default ToString.
            get { return refInstance.ReferenceInstance.Template.Version.ToString(); }
        }

        /// <summary>
        /// Gets the flag indicating whether is valid or not.
        /// </summary>
        /// <value>The flag indicating whether is valid or not.</value>
        public override bool IsValid
        {
            get { return refInstance.ReferenceInstance.IsValid; }
        }

        /// <summary>
        /// The constructor casts Model to LogicalEthernetNetwork and throws if the entity is
        /// another type. The graphic design comes from the reference instance's template, and the
        /// icon comes from that design.
        /// </summary>
        public LogicalEthernetNetworkViewModel(NodeEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            refInstance = (LogicalEthernetNetwork)Model;
            
            GraphicDesign = view.Content.Graphics.GetGraphicDesign(refInstance.ReferenceInstance.Template);
            IconResourceKey = GraphicDesign.GraphicResourceKey;

            // UpdateTemplateHandler stays null unless the frame content is a FrameViewModel.
            var innerContent = Frame.Content as FrameViewModel;
            if (innerContent != null)
                UpdateTemplateHandler = innerContent.UpdateTemplateHandler;

            // Must be undone in CleanUpmanagedResources; while subscribed, the reference instance
            // holds a reference to this view model.
            refInstance.ReferenceInstance.PropertyChanged += ReferenceInstancePropertyChanged;
        }

        private void ReferenceInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnTemplateModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Determines whether this instance can show properties.
        /// </summary>
        /// <returns>true if there are properties, false otherwise..</returns>
        public override bool CanShowProperties()
        {
            return true;
        }

        public override string ConfirmationMessage()
        {
            var message = new StringBuilder();
            message.Append(base.ConfirmationMessage());

            // The warning is added only when the network still has connection points. It is
            // appended straight after the base text with no separator and ends with a line break.
            if (((LogicalEthernetNetwork)Model).ConnectionPoints.Any())
            {
                message.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    TopologyTextResources.NodesConnectedToNetworkMessage, Identifier));
            }

            return message.ToString();
        }

        public override DeleteConfirmationData CanDelete()
        {
            // Logical Ethernet networks are always deletable and the delete option is shown.
            return new DeleteConfirmationData
            {
                CanDelete = true,
                IsVisible = true
            };
        }

        protected override void CleanUpmanagedResources()
        {
            refInstance.ReferenceInstance.PropertyChanged -= ReferenceInstancePropertyChanged;
            base.CleanUpmanagedResources();
        }

        public void UpdateTemplate(List<Object> allTarget)
        {
            // Passes this view model to the helper as the update target together with all chosen
            // targets.
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget);
        }

        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        public override string DisplayTypeName
        {
            get
            {
                return TopologyTextResources.LogicalEthernetNetwork;
            }
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A click with more than one grid row selected gives the multi-selection help; any
            // other case gives the fixed Ethernet network properties topic.
            if ((invokeContext == ContextualHelpInvokeContext.Click) && (GetInnerContentSelectedItemCount() > 1))
            {
                return new HelpContext(CommonResources.Resources.TextResources.ContextualHelpMultiSelection);
            }

            return new HelpContext("TE.EthernetNwEntityProperties");
        }
    }
}
