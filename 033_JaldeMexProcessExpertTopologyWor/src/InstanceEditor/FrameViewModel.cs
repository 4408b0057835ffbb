/*
 * Hosts an editor frame for one templatized topology entity and fills its Items list with one root
 * item view model plus one view model per interface link of the referenced instance.
 * LoadDataContext fixes the order: it sets the content root, builds the items through the frame's
 * view model factory, marks loading finished, attaches the system found for the owner, and then
 * builds the title. The referenced instance's PropertyChanged event is subscribed in the
 * constructor and removed in cleanup, and identifier changes refresh the title. Validity, tooltips
 * and the graphic design are read from the referenced instance and its template each time they are
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.PeSystems;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;

using BaseEntity = JaldeMex.ProcessExpert.Topology.BaseEntity;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class FrameViewModel : FrameContent, IDesignedObject, IContextualHelpProvider
    {
        /// <summary>
        /// Set only by the two-argument constructor and null otherwise. GetHelpContext falls back
        /// to it when it provides help.
        /// </summary>
        private ExplorerNodeViewModel parentViewModel;
        private readonly ITemplatizedTopologyEntity topologyInstance;

        public GraphicDesign GraphicDesign
        {
            get
            {
                // Looked up from the referenced instance's template on every read, so the setter
                // below has nothing to store and assignments are ignored.
                return Owner.Content.Graphics.GetGraphicDesign(
                    ((Instance)this.topologyInstance.ReferenceInstance).Template);
            }
            set
            {
                // do nothing here!
            }
        }

        /// <summary>
        /// GetInvalidDialog
        /// </summary>
        public RelayCommand InvalidDialogPopup
        {
            get
            {
                // Each read returns a new command that opens the invalid-instance dialog for the
                // referenced instance.
                return new RelayCommand(this.InvalidInstanceInvoke);
            }
        }

        IViewFrame IDesignedObject.Frame
        {
            get
            {
                // Explicit IDesignedObject implementation: the designed object's frame is the
                // owning view frame.
                return this.Owner;
            }
        }

        public string Identifier
        {
            get
            {
                return this.topologyInstance.Identifier;
            }
        }

        public bool IsValid
        {
            get
            {
                return ((Instance)this.topologyInstance.ReferenceInstance).IsValid;
            }
        }


        public string ToolTip
        {
            get
            {
                // Example: identifier Dev1 and a valid instance give 'Dev1: ' followed by the
                // ActionProperties label, two spaces, the status label, ': ' and the valid label.
                // Unlike the title tooltip, this uses CurrentCulture.
                var isValid = ((Instance)this.topologyInstance.ReferenceInstance).IsValid ? TextResources.ValidLabel : TextResources.InvalidLabel;
                return String.Format(CultureInfo.CurrentCulture, "{0}: {1}  {2}: {3}",
                    this.topologyInstance.Identifier, TextResources.ActionProperties, TextResources.LabelStatus, isValid);
            }
        }

        /// <summary>
        /// TitleBarToolTip
        /// </summary>
        public string TitleBarToolTip
        {
            get
            {
                // Builds the same string that UpdateTitleBarText writes to Owner.TitleToolTip, so
                // the bound property and the owner's tooltip agree after each title refresh.
                var isValid = ((Instance)this.topologyInstance.ReferenceInstance).IsValid ? TextResources.ValidLabel : TextResources.InvalidLabel;
                return String.Format(CultureInfo.CurrentUICulture, "{0}  {1}: {2} ",
                    this.TitleBarText, TextResources.LabelStatus, isValid);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
        public ObservableCollection<BaseItemViewModel> Items { get; set; }

        public FrameViewModel(BaseEntity instance)
        {
            // The cast throws InvalidCastException unless the entity implements
            // ITemplatizedTopologyEntity. Items must exist here because LoadDataContext adds to it
            // later.
            this.topologyInstance = (ITemplatizedTopologyEntity)instance;
            this.Items = new ObservableCollection<BaseItemViewModel>();
            var topologyInstance1 = this.topologyInstance.ReferenceInstance;
            // Without a referenced instance no subscription is made, and cleanup checks the same
            // condition before unsubscribing.
            if (topologyInstance1 != null)
                topologyInstance1.PropertyChanged += this.TopologyInstancePropertyChanged;
        }

        /// <summary>
        /// Chains to the single-argument constructor first, then records the explorer node used for
        /// the help fallback.
        /// </summary>
        public FrameViewModel(ExplorerNodeViewModel parent, BaseEntity instance)
            : this(instance)
        {
            parentViewModel = parent;
        }

        /// <summary>
        /// Extends the view with the templatization and instantiation extensions.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IClientExtension> Extensions()
        {
            // Combines the base extensions with the host extensions whose stage is Templatization
            // or Instantiation and whose frame content type is GraphicDesign. The base extensions
            // come first in the result.
            var extensionsUnion = new List<IClientExtension>();
            extensionsUnion.AddRange(base.Extensions());
            //Get instance extensions
            var instanceExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
                (e) =>
                    (e.Stage == "Templatization" || e.Stage == "Instantiation") &&
                    e.FrameContentType == typeof(GraphicDesign));

            extensionsUnion.AddRange(instanceExtensions);
            return extensionsUnion;
        }

        /// <summary>
        /// Opens the invalid instance dialog.
        /// </summary>
        private void InvalidInstanceInvoke()
        {
            // Passes the referenced instance and the owning frame to the dialog.
            InvalidInstanceDialog.OpenDialogWithData((Instance)this.topologyInstance.ReferenceInstance, this.Owner);
        }

        /// <summary>
        /// Handles a property change of the topology instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void TopologyInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the property named by the SWIdentifier resource is handled, because the title
            // and tooltip embed the identifier. Other changes, including validity, do not refresh
            // them here.
            if (e.PropertyName  == TextResources.SWIdentifier)
            {
                this.RaiseViewModelPropertyChanged(e.PropertyName);
                this.UpdateTitleBarText();
            }
        }

        /// <summary>
        /// Loads the data context.
        /// </summary>
        public override void LoadDataContext()
        {
            // Order matters here. The content root is set first, then the items are built (root
            // item, then links) and loading is marked finished. The frame entity becomes the
            // system found from the owner, and only then is the title composed.
            this.SetFrameContentRoot(this.topologyInstance);
            LoadInstance();
            LoadLinkInformation();
            this.LoadDataContextFinished();
            this.SetFrameEntity(CommonHelper.FindSystem(this.Owner));
            this.UpdateTitleBarText();
        }

        /// <summary>
        /// LoadInstance
        /// </summary>
        public void LoadInstance()
        {
            // Owner is null, so the root item is created without a parent item. The factory result
            // is cast to BaseItemViewModel and becomes the first entry in Items.
            var viewModel = ViewModelFactory.CreateViewModel(this.topologyInstance, Owner, null,
                new ViewModelExtraConstructionStateInfo { Owner = null });
            Items.Add((BaseItemViewModel)viewModel);
        }

        /// <summary>
        /// LoadLinkInformation
        /// </summary>
        public void LoadLinkInformation()
        {
            // Adds one item per interface link, in the order the referenced instance lists them.
            // Each link gets this entity as its SourceInstance through
            // LinkViewModelExtraStateInfo.
            foreach (InterfaceLink link in ((Instance)this.topologyInstance.ReferenceInstance).InterfaceLinks)
            {
                Items.Add((BaseItemViewModel)ViewModelFactory.CreateViewModel(link, Owner, null,
                    new LinkViewModelExtraStateInfo { SourceInstance = this.topologyInstance }));
            }
        }

        /// <summary>
        /// Clean up managed resources method
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Base cleanup runs first. Then the handler is detached so the referenced instance's
            // event no longer holds a reference to this view model.
            base.CleanUpmanagedResources();

            var topologyInstance1 = this.topologyInstance.ReferenceInstance;
            if (topologyInstance1 != null)
                topologyInstance1.PropertyChanged -= this.TopologyInstancePropertyChanged;
      
        }

        /// <summary>
        /// Notification handling
        /// </summary>
        /// <param name="message">Notification message</param>
        protected override void OnNotification(NotificationItemBase message)
        {
        }

        /// <summary>
        /// Updates the title bar text.
        /// </summary>
        protected override void UpdateTitleBarText()
        {
            // Example: EntityIdentifier SYS and identifier Dev1 give 'SYS : ', then the topology
            // label, then 'Dev1' in single quotes, then the device editor label.
            this.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}",
                this.EntityIdentifier, TextResources.LabelTopology, this.Identifier, TopologyTextResources.DeviceEditor);

          //ToolTip
            var isValid = ((Instance)this.topologyInstance.ReferenceInstance).IsValid ? TextResources.ValidLabel : TextResources.InvalidLabel;
            // The owner's tooltip is the new title plus the status label and the valid or invalid
            // label, the same text TitleBarToolTip computes.
            this.Owner.TitleToolTip = string.Format(CultureInfo.CurrentUICulture, "{0}  {1}: {2} ",
                this.TitleBarText, TextResources.LabelStatus, isValid);

            // Raised here because TitleBarToolTip is computed and has no setter of its own to
            // announce the change.
            this.RaiseViewModelPropertyChanged(() => this.TitleBarToolTip);
        }

        #region IContextualHelpProvider

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The type checks come before the parent fallback, so these two entity types always
            // get their fixed topics.
            if (this.topologyInstance is LogicalEthernetNetwork)
            {
                return new HelpContext("TE.EthernetNwEntityProperties", false, "");
            }
            if (this.topologyInstance is ModbusTcpDevice)
            {
                return new HelpContext("TE.ModbusProperties", false, "");
            }
            // The is test is false for a null parent, so frames built with the single-argument
            // constructor fall through to the default topology explorer topic.
            if (this.parentViewModel is IContextualHelpProvider)
            {
                return (this.parentViewModel as IContextualHelpProvider).GetHelpContext(item, invokeContext);
            }
            return new HelpContext("TE.TopologyExplorer", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always true, because GetHelpContext returns a topic in every case.
            return true;
        }
        #endregion
	}
}
