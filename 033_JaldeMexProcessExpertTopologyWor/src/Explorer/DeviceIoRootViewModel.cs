extern alias TopologyContract;
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
    using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
    using TopologyInstance = JaldeMex.ProcessExpert.Topology.TopologyInstance;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using TopologyContract::JaldeMex.ProcessExpert.Topology;

    /// <summary>
    /// Represents the DeviceIO Entity
    /// </summary>
    public class DeviceIoRootViewModel : GridEntityViewModel, IEthernetRootEntityViewModel, IUpdateTemplateTarget, IReplaceTemplateHandler, IMultiExport, IReplaceTemplateTarget
    {
        #region Private fields

        /// <summary>
        /// Holds the device io root entity.
        /// </summary>
        private TopologyContract::JaldeMex.ProcessExpert.Topology.DeviceIoRootEntity DeviceIoRootEntity
        {
            get
            {
                return (TopologyContract::JaldeMex.ProcessExpert.Topology.DeviceIoRootEntity)Model;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the DeviceIo.
        /// </summary>
        public TopologyContract::JaldeMex.ProcessExpert.Topology.Equipment DeviceIo
        {
            get
            {
                // The root entity is treated as holding one equipment; when Equipments is empty
                // this returns null and every member that reads DeviceIo throws.
                return this.DeviceIoRootEntity.Equipments.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the Description. 
        /// </summary>
        public override string Description
        {
            get
            {
                return this.DeviceIo.Description;
            }
        }

        /// <summary>
        /// Gets the Template Identifier.
        /// </summary>
        public override string TemplateIdentifier
        {
            get
            {
                return this.DeviceIo.ReferenceInstance.Template.Identifier;
            }
        }

        /// <summary>
        /// Gets the Version of the Template.
        /// </summary>
        public override string TemplateVersion
        {
            get
            {
                return this.DeviceIo.ReferenceInstance.Template.Version.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the template is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return this.DeviceIo.ReferenceInstance.IsValid;
            }
        }

        /// <summary>
        /// Gets the reference instance.
        /// </summary>
        protected override TopologyInstance ReferenceInstance
        {
            get
            {
                return this.DeviceIo.ReferenceInstance;
            }
        }

        #endregion

        #region IUpdateTemplateTarget Implementation

        /// <summary>
        /// Gets the Identifier of the Current Template.
        /// </summary>
        public string CurrentTemplate
        {
            get
            {
                return this.TemplateIdentifier;
            }
        }

        /// <summary>
        /// Gets or sets the UpdateTemplate Handler to Handle the Update Template command.
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the warning message needs to be shown before updating an instance template.
        /// </summary>
        public bool ShowWarningMessage { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIoRootViewModel"/> class.
        /// </summary>
        /// <param name="model">The device io entity.</param>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="view">The view.</param>
        public DeviceIoRootViewModel(TopologyContract::JaldeMex.ProcessExpert.Topology.DeviceIoRootEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
        : base(model, parentViewModel, view)
        {
            // The icon is taken from the graphic design of the device template, so the template
            // must be available when the view model is built.
            this.GraphicDesign = view.Content.Graphics.GetGraphicDesign(this.DeviceIo.ReferenceInstance.Template);
            this.IconResourceKey = this.GraphicDesign.GraphicResourceKey;

            var content = this.Frame.Content as FrameViewModel;

            // Without a FrameViewModel the update template handler stays null, and ReplaceTemplate
            // passes that null on.
            if (content != null)
            {
                this.UpdateTemplateHandler = content.UpdateTemplateHandler;
            }

            this.ShowWarningMessage = true;

            // These subscriptions keep this view model alive as long as the equipment and its
            // reference instance; CleanUpmanagedResources removes them and must unhook the same
            // two handlers.
            this.DeviceIo.ReferenceInstance.PropertyChanged += this.ReferenceInstancePropertyChanged;
            this.NodeIdentifier = this.DeviceIo.Identifier;
            this.DeviceIo.PropertyChanged += this.OnEthernetIpDevicePropertyChanged;
        }

        /// <summary>
        /// Event Handler for Property Change of Reference Instance.
        /// </summary>
        /// <param name="sender">The Event Source.</param>
        /// <param name="e">The Property Changed event arguments.</param>
        private void ReferenceInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnTemplateModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Show the properties.
        /// </summary>
        public override void ShowProperties()
        {
            TopologyContract::JaldeMex.ProcessExpert.Topology.BaseEntity associatedResource = this.DeviceIo;
            ExplorerNodeViewModel parentNode = this.ParentItemViewModel as ExplorerNodeViewModel;

            if (parentNode != null)
            {
                IWorkArea frame = parentNode.InnerWorkspace.FirstOrDefaultWorkArea;

                // The key, formatted invariantly, identifies the editor content, so showing the
                // properties of the same device again can reuse its editor frame.
                string instanceEditorContentIdentifier = associatedResource.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);

                var creationParameters = new FrameCreationParameters(
                    this.Frame.System,
                    "Topology",
                    "TopologyGridEntityEditor",
                    typeof(InstanceEditor.FrameViewModel),
                    instanceEditorContentIdentifier,
                    () => new InstanceEditor.FrameViewModel(associatedResource));

                IViewFrame propertyEditor = frame.OpenFrame(creationParameters);

                // The editor is locked on the root entity rather than on the equipment it edits.
                propertyEditor.LockForViewing(this.DeviceIoRootEntity, TextResources.LockFrame);
                propertyEditor.Content.Title = associatedResource.Identifier;
                propertyEditor.IconResourceKey = "EditProperties";
                propertyEditor.IsClosable = true;

                // Data is loaded only after locking, title and icon are set on the frame.
                propertyEditor.LoadData();
            }
        }

        /// <summary>
        /// Determines whether it can be delete.
        /// </summary>
        /// <returns>The Delete message.</returns>
        public override DeleteConfirmationData CanDelete()
        {
            // Deletion is always allowed and the confirmation is always shown, whatever the device
            // is connected to.
            return new DeleteConfirmationData()
            {
                CanDelete = true,
                IsVisible = true
            };
        }

        /// <summary>
        /// Checks whether the show properties command can be executed.
        /// </summary>
        /// <returns>True if the show properties command can be executed otherwise false.</returns>
        public override bool CanShowProperties()
        {
            return true;
        }

        /// <summary>
        /// Assembles the delete confirmation message.
        /// </summary>
        /// <returns>The confirmation message.</returns>
        public override string ConfirmationMessage()
        {
            StringBuilder message = new StringBuilder();
            // The usage list of the device is appended after the base confirmation text, so the
            // user sees what refers to the device before deleting it.
            message.Append(base.ConfirmationMessage());
            message.Append(CommunicationMessageFormatter.GetUsagesMessage(this));
            return message.ToString();
        }

        /// <summary>
        /// Processes the feedback received from the command execution.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            NetworkSelectionFeedback networkFeedback = feedback as NetworkSelectionFeedback;
            // Network selection feedback is handled here and does not reach the base class; all
            // other feedback falls through to the base handling.
            if (networkFeedback != null)
            {
                CommandProcessing.ProcessNetworkSelection(this, networkFeedback);
                return;
            }

            base.ProcessCommandFeedback(feedback);
        }

        /// <summary>
        /// Creates the physical connection.
        /// </summary>
        /// <param name="createPhysicalConnectionCommand">The create physical connection command.</param>
        public void CreatePhysicalConnection(UserCommand createPhysicalConnectionCommand)
        {
            CommandProcessing.CreatePhysicalConnectionHelper(this, this.Identifier, createPhysicalConnectionCommand);
        }
        #endregion

        #region IUpdateTemplateHandler Members
        /// <summary>
        /// Update the Template for all the Items in the List.
        /// </summary>
        /// <param name="allTarget">List of Equipment Items.</param>
        public void UpdateTemplate(List<object> allTarget)
        {
            // Both flags are passed as true for every update started from this node.
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget, true, true);
        }
        #endregion

        #region IReplaceTemplateHandler Members

        /// <summary>
        /// This is called once the new template is defined and valid. It executes the update template command for
        /// each instance.
        /// </summary>
        /// <param name="updateTemplateCommand">The update template command.</param>
        /// <param name="itemsToReplace">The items to replace.</param>
        public void ReplaceTemplate(UserCommand updateTemplateCommand, IList<IViewModel> itemsToReplace)
        {
            // The command title is formatted for display in the current culture and names this
            // device.
            string updateTemplateCommandDescripion = string.Format(System.Globalization.CultureInfo.CurrentCulture, TopologyTextResources.TitleReplaceDeviceTemplate, this.Identifier);
            UpdateReplaceTemplateHelper.ReplaceTemplateForSelectedInstances(itemsToReplace, updateTemplateCommand, this.UpdateTemplateHandler, updateTemplateCommandDescripion);
        }
        #endregion

        #region GridEntityViewModel Implementation

        /// <summary>
        /// Updates the item.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The command invocation.</returns>
        protected override CommandInvocation UpdateItemIdentifier(string value)
        {
            // First throws if the reference instance exposes no "$Name" parameter, so renaming
            // depends on every device template exposing it.
            InstanceParameter parameter = DeviceIo.ReferenceInstance.ExposedParameters.First(item => item.Identifier == "$Name");

            // The rename goes through the name parameter of the equipment, not the root entity;
            // the displayed node name then follows from the Identifier change handler below.
            return ExecuteUpdateIdentifierCommand(value, parameter, DeviceIo);
        }
        #endregion

        /// <summary>
        /// Called when a property was updated on the Topology.Equipments.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event data.</param>
        private void OnEthernetIpDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an Identifier change is mirrored into NodeIdentifier; other equipment property
            // changes do not touch the tree node.
            if (e.PropertyName == "Identifier")
            {
                this.NodeIdentifier = this.DeviceIo.Identifier;
            }
        }

        /// <summary>
        /// Cleanups the managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Guards against an empty Equipments list, in which DeviceIo is null and there is
            // nothing to unhook.
            if (DeviceIo != null)
            {
                DeviceIo.PropertyChanged -= this.OnEthernetIpDevicePropertyChanged;
                DeviceIo.ReferenceInstance.PropertyChanged -= this.ReferenceInstancePropertyChanged;
            }

            base.CleanUpmanagedResources();
        }
    }
}
