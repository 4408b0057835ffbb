/*
 * Serves one topology entity as a row in the explorer's inner grid, with its description, template
 * data, validity label, context menu, delete texts and contextual help. ShowProperties opens a
 * hidden properties editor frame keyed by the entity's key and stores it in the shared frame
 * field. When the parent is equipment, a write lock on the equipment's root entity is acquired and
 * released before the frame is shown, and a concurrent-usage fault closes the frame instead.
 * Renaming is sent to the domain object service as an update of the entity's "$Name" exposed
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Windows.Input;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Export;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ExceptionService;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.FrameworkExtensions;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.ModelConverters;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.SystemsWorkArea;
using JaldeMex.ProcessExpert.TopologyWorkArea.Command;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands.Arguments;
using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.EthernetIPDevice;
using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.Modbus;
using JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.TopologyComExtGateway;
using JaldeMex.ProcessExpert.Utilities.Cloning;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.FaultHandling;
using JaldeMex.ProcessExpert.Utilities.Import;
using JaldeMex.ProcessExpert.Utilities.Logging;
using JaldeMex.ProcessExpert.Utilities.RandomEntityId;
using BaseEntity = JaldeMex.ProcessExpert.Topology.BaseEntity;
using Command = JaldeMex.ProcessExpert.TopologyWorkArea.Command.Command;
using Control = System.Windows.Controls.Control;
using FrameworkElement = System.Windows.FrameworkElement;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// Code behind for the grid entity data view model.
    /// </summary>

    public class GridEntityViewModel : ExplorerGridItemViewModelBase, 
        IUiPropertyDisplayer, IDesignedObject, IContextualHelpProvider
    {
        /// <summary>
        /// Editor frame opened by ShowProperties. AcquireLockAndShowProperties, FaultHandler and
        /// ShowPropertiesFrame all read this field, so they depend on ShowProperties having
        /// assigned it first.
        /// </summary>
        private IViewFrame frame;
        private IMessageFormatter communicationMessageFormatter;
        /// <summary>
        /// Gets the communication message formatter.
        /// </summary>
        /// <value>The communication message formatter.</value>
        public IMessageFormatter CommunicationMessageFormatter
        {
            // Created on first read; every later read returns that same instance.
            get { return communicationMessageFormatter ?? (communicationMessageFormatter = new MessageFormatter()); }
        }

        /// <summary>
        /// Get the invalid instance command.
        /// </summary>
        public RelayCommand InvalidInstanceCommand
        {
            get
            {
                // Each read builds a new RelayCommand bound to InvalidInfo, which opens the
                // invalid-instance dialog for ReferenceInstance.
                return new RelayCommand(InvalidInfo);
            }
        }
        
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public virtual string Description
        {
            // The cast assumes Model is a BaseEntity and throws InvalidCastException otherwise;
            // subclasses may read the description from elsewhere.
            get { return ((BaseEntity)Model).Description; }
        }

        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <value>The template identifier.</value>
        public virtual string TemplateIdentifier { get; protected set; }

        /// <summary>
        /// Gets the template version.
        /// </summary>
        /// <value>The template version.</value>
        public virtual string TemplateVersion { get; protected set; }

        /// <summary>
        /// Gets the flag indicating whether is valid or not.
        /// </summary>
        /// <value>The flag indicating whether is valid or not.</value>
        public virtual bool IsValid { get; protected set; }

        /// <summary>
        /// Gets the validity text to show in the data grid.
        /// </summary>
        /// <value>The validity text to show in the data grid.</value>
        public string Validity
        {
            get
            {
                // Any subclass override of IsValid also changes this text, because the label is
                // chosen from IsValid on every read.
                string text = IsValid ? TextResources.ValidLabel : TextResources.InvalidLabel;
                return text;
            }
        }

        /// <summary>
        /// Gets the context menu commands, or null when the item has errors.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // Items with errors get null rather than an empty sequence, so consumers must
                // handle a missing command list.
                if (!HasErrors)
                {
                    return Frame.DomainObjectService.GetContextMenuCommands(Model, this, null, false);
                }

                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEntityViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parentViewModel">The parent viewmodel.</param>
        /// <param name="view">The view frame that hosts this grid editor</param>
        public GridEntityViewModel(BaseEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
        }

        /// <summary>
        /// Called when a modified model property has changed.
        /// </summary>
        /// <param name="sender">the egm</param>
        /// <param name="e">the inner args</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling runs first, then the same property name is raised on the view
            // model so bindings to a like-named view model property refresh.
            base.OnModelPropertyChanged(sender, e);
            RaiseViewModelPropertyChanged(e.PropertyName);
        }
        
        /// <summary>
        /// Called when a modified model property has changed.
        /// </summary>
        /// <param name="sender">the egm</param>
        /// <param name="e">the inner args</param>
        protected void OnTemplateModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Subclasses attach this handler to their template reference instance. A "Template"
            // change refreshes both template properties, because both come from the template; an
            // "IsValid" change refreshes IsValid.
            if (e.PropertyName.Equals("Template"))
            {
                RaiseViewModelPropertyChanged(() => TemplateVersion);
                RaiseViewModelPropertyChanged(() => TemplateIdentifier);
            }

            if (e.PropertyName.Equals("IsValid"))
            {
                RaiseViewModelPropertyChanged(() => IsValid);
            }
        }
        
        public override string ConfirmationMessage()
        {
            // Invariant culture is used so the formatted text does not depend on the user's number
            // or date settings; only DisplayTypeName is inserted.
            return string.Format(CultureInfo.InvariantCulture, 
                TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        /// <summary>
        /// Determines whether this instance can show properties.
        /// </summary>
        /// <returns>true if there are properties, false otherwise..</returns>
        public virtual bool CanShowProperties()
        {
            // Plain grid entities report no properties; LogicalEthernetNetworkViewModel overrides
            // this to return true.
            return false;
        }

        /// <summary>
        /// Shows the properties of this instance in a frame.
        /// </summary>
        public virtual void ShowProperties()
        {
            var entity = (BaseEntity)Model;

            // Properties can only be shown under an ExplorerNodeViewModel parent; any other parent
            // makes this method do nothing.
            var parentVM = ParentItemViewModel as ExplorerNodeViewModel;

            if (parentVM != null)
            {
                // The parent's first work area hosts the editor frame.
                var ws = parentVM.InnerWorkspace.FirstOrDefaultWorkArea;
                // The entity key, as an invariant string, is part of the frame parameters, so each
                // entity gets its own editor frame, for example key 1234 gives "1234".
                var instanceKeyAsString = entity.Key.ToString(CultureInfo.InvariantCulture);
                // The frame is requested hidden; ShowPropertiesFrame later activates or shows it
                // once any lock step is done.
                var frameParameter = new FrameCreationParameters(Frame.System, "Topology",
                    "TopologyGridEntityEditor", typeof(InstanceEditor.FrameViewModel), 
                    instanceKeyAsString, 
                    () => new InstanceEditor.FrameViewModel(parentVM, entity))
                {
                    Hidden = true
                };

                // This is checked before OpenFrame so it records whether a frame with this
                // signature already existed. That answer decides whether ShowPropertiesFrame
                // activates the existing frame or shows it.
                bool isframeactive = FramesManager.GetFrame(frameParameter.Signature) != null;
                 
                // Stored in the field because the lock, fault and show helpers all work on this
                // frame.
                frame = ws.OpenFrame(frameParameter);

                // Equipment parents need the lock round trip on their root entity before showing;
                // other parents show at once.
                var parentEquipment = parentVM.Model as Equipment;
                if (parentEquipment != null)
                {
                    AcquireLockAndShowProperties(parentEquipment, isframeactive);
                    return;
                }

                ShowPropertiesFrame(isframeactive);
            }
        }

        /// <summary>
        /// Builds a one-item list holding the parent equipment's root entity and its identifier,
        /// then asks the new frame's domain object service for an exclusive write lock on it. The
        /// ProceedWith continuation releases the lock on that same root entity and only then shows
        /// the frame. Faults go to FaultHandler.
        /// </summary>
        private void AcquireLockAndShowProperties(Equipment parentEquipment, bool isframeActive)
        {
            TopologyRootEntity parentEntity = parentEquipment.RootEntity;
            var parentEntityInfo = new List<TransientEntityInfo>() {                 
            new TransientEntityInfo{ Entity = parentEntity, Identifier = parentEntity.Identifier}};

            var commandInvocation = frame.DomainObjectService.ExecuteCommand(new AcquireExclusiveWriteLockOnFrame()
                {
                    EntitiesInfo = parentEntityInfo
                });

            commandInvocation.ProceedWith(() =>
            {
                frame.DomainObjectService.ExecuteCommand(new ReleaseExclusiveWriteLockOnFrame()
                {
                    Entities = new List<Entity>() { parentEntity }
                });
                ShowPropertiesFrame(isframeActive);
            });

            commandInvocation.HandleFaults(FaultHandler, true);
        }

        /// <summary>
        /// Only ConcurrentUsageFault is handled here: the frame just opened is closed and the fault
        /// goes to ConcurrentUsageFaultHandler. Other faults are ignored by this handler.
        /// </summary>
        private void FaultHandler(Result result)
        {
            if (result.Fault is ConcurrentUsageFault)
            {
                ((ICloseable)frame).TryClose();
                ConcurrentUsageFaultHandler.HandleFault(result.Fault);
                return;
            }
        }

        /// <summary>
        /// An already existing frame is activated rather than shown again. The view lock, title
        /// (the entity identifier), icon key and closability are set before LoadData, so data is
        /// loaded into a fully set-up frame.
        /// </summary>
        private void ShowPropertiesFrame(bool isactive)
        {
            var entity = (BaseEntity)Model;
            if (isactive)
            {
                frame.Activate();
            }
            else
            {
                frame.Show(int.MaxValue);
            }
            frame.LockForViewing(entity, TextResources.LockFrame);
            frame.Content.Title = entity.Identifier;
            frame.IconResourceKey = "EditProperties";
            frame.IsClosable = true;
            frame.LoadData();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is showing properties.
        /// </summary>
        public virtual bool IsShowingProperties { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance properties are visible.
        /// </summary>
        /// <value>      
        /// Value indicating whether this instance properties are visible.
        /// </value>
        public bool IsPropertiesVisible { get; set; }

        /// <summary>
        /// Gets the reference instance.
        /// </summary>
        /// <value>The reference instance.</value>
        protected virtual TopologyInstance ReferenceInstance
        {
            get
            {
                // Only templatized entities have a reference instance; for any other model this
                // returns null, and InvalidInfo passes that null on to the dialog.
                var instance = Model as ITemplatizedTopologyEntity;
                if (instance != null)
                {
                    return instance.ReferenceInstance;
                }

                return null;
            }
        }
        /// <summary>
        /// Uses the current UI culture; for example, Identifier "Net1" gives "Net1: " followed by
        /// the delete action text.
        /// </summary>
        public override string ConfirmationTitle()
        {
            return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Identifier,
                TextResources.ActionDelete);
        }

        public override DeleteConfirmationData CanDelete()
        {
            // A default DeleteConfirmationData; subclasses such as LogicalEthernetNetworkViewModel
            // fill in their own values.
            return new DeleteConfirmationData();
        }

        private void InvalidInfo()
        {
            InvalidInstanceDialog.OpenDialogWithData(ReferenceInstance, Frame);
        }

        /// <summary>
        /// Changes the identifier if posible.
        /// </summary>
        /// <returns>The result of the command execution</returns>
        protected override CommandInvocation UpdateItemIdentifier(string value)
        {
            // Model must be an ITemplatizedTopologyEntity whose reference instance exposes a
            // "$Name" parameter; otherwise the cast or First throws.
            InstanceParameter nameParameter = ((ITemplatizedTopologyEntity)Model).ReferenceInstance
                .ExposedParameters.First(item => item.Identifier == "$Name");

            return ExecuteUpdateIdentifierCommand(value, nameParameter, (BaseEntity)Model);
        }

        protected CommandInvocation ExecuteUpdateIdentifierCommand(string value, InstanceParameter nameParameter, BaseEntity model)
        { 
            // Runs through the grid-modification trigger with the parameter's parent path and
            // name. The old value is the parameter's current expression and the new value is the
            // typed text, for example "Pump2".
            return Frame.DomainObjectService.TryExecuteCommandUsingTrigger(model, 
                   CommandTriggers.EntityModificationInGrid, new UpdateParameterArgs
                   {
                       Expression = "Expression",
                       Path = nameParameter.ParentPath,
                       ParameterName = nameParameter.Identifier,
                       OldValue = nameParameter.Expression,
                       NewValue = value,
                   });
        }

        public virtual HelpContext GetHelpContext(ContextualHelpData item,
            ContextualHelpInvokeContext invokeContext)
        {
            // No help context at this level; subclasses override to return their own topic.
            return null;
        }

        public virtual bool CanHandle(ContextualHelpData item,
            ContextualHelpInvokeContext invokeContext)
        {
            // Matches any item whose HelpItem is a GridEntityViewModel, subclasses included.
            return item.HelpItem is GridEntityViewModel;
        }

        /// <summary>
        /// Counts selected instances in the grid of the active frame of the parent's inner
        /// workspace. It returns 0 when the inner content is not a workspace, no frame is active,
        /// or the frame content is not an InnerContentViewModel.
        /// </summary>
        public int GetInnerContentSelectedItemCount()
        {
            int selectedInstances = 0;
            var ws = ParentItemViewModel.InnerContent as IWorkspace;
            if (ws != null)
            {
                IViewFrame activeFrame = ws.AllFrames.FirstOrDefault(x => x.IsActive);
                if (activeFrame != null)
                {
                    var fVM = activeFrame.Content as InnerContentViewModel;
                    if (fVM != null)
                    {
                        selectedInstances = fVM.GridDataViewModel.SelectedInstances.Count;
                    }
                }
            }

            return selectedInstances;
        }
        /// <summary>
        /// Explicit interface implementation that forwards both get and set to the base
        /// GraphicDesign.
        /// </summary>
        GraphicDesign IDesignedObject.GraphicDesign
        {
            get
            {
                return base.GraphicDesign;
            }

            set
            {
                base.GraphicDesign = value;
            }
        }
    }
}
