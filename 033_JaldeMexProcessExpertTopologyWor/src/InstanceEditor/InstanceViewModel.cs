/*
 * View model the factory creates for LogicalEthernetNetwork, NetworkInterfaceCard and OfsService
 * models. It shows the referenced instance's template data, validity and graphic design, plus one
 * InnerContentViewModel that lists the parameters with this item as parent. The identifier,
 * template fields and IsValid are read from the referenced instance on each get, while the graphic
 * design is looked up once in the constructor. An identifier change in the model updates the
 * frame's view title, and contextual help picks a topic by entity type or defers to the frame
 * content.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.PeSystems;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;

using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class InstanceViewModel : BaseItemViewModel, IDesignedObject, IContextualHelpProvider
    {
        /// <summary>
        /// The same model the base receives, kept as the templatized interface. The constructor
        /// cast throws if the model does not implement it.
        /// </summary>
        private readonly ITemplatizedTopologyEntity instance;

        public InstanceViewModel(Data.Entity model, BaseItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            var instance1 = (ITemplatizedTopologyEntity)model;

            this.instance = instance1;
            // The design is resolved once from the template here and not refreshed later, unlike
            // FrameViewModel, which looks it up on each read.
            this.GraphicDesign = view.Content.Graphics.GetGraphicDesign(((Instance) this.instance.ReferenceInstance).Template);
            // Exactly one inner content item is created, with this view model as its parent, and
            // it loads its parameters immediately.
            this.InnerItems = new ObservableCollection<InnerContentViewModel>
            {
                new InnerContentViewModel(model, this, view)
            };
        }

        public GraphicDesign GraphicDesign { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
        public ObservableCollection<InnerContentViewModel> InnerItems { get; set; }

        public override string Identifier
        {
            get
            {
                // Example: identifier NIC1, template T1 and version 2.0 give 'NIC1: [T1 v 2.0] '.
                // A null version gives 'NIC1: [T1 v ] ', because a null string concatenates as
                // empty.
                return "" + this.instance.Identifier + ": [" + ((Instance)this.instance.ReferenceInstance).Template.Identifier + " v " + ((Instance)this.instance.ReferenceInstance).Template.Version?.ToString() + "] ";
            }
        }

        public override string Description
        {
            get
            {
                return this.instance.Description;
            }
        }

        public string TemplateIdentifier
        {
            get
            {
                return ((Instance)this.instance.ReferenceInstance).Template.Identifier;
            }
        }

        public string TemplateDescription
        {
            get
            {
                return ((Instance)this.instance.ReferenceInstance).Template.Description;
            }
        }

        public string TemplateVersion
        {
            get
            {
                return ((Instance)this.instance.ReferenceInstance).Template.Version.ToString();
            }
        }

        public bool IsValid
        {
            get
            {
                return ((Instance)this.instance.ReferenceInstance).IsValid;
            }
        }

        public bool IsExpanded
        {
            get
            {
                // Always true, so the item is shown expanded.
                return true;
            }
        }

        /// <summary>
        /// On model property changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">property changed event args</param>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Base handling runs first. Then a change to the property named by SWIdentifier copies
            // the new identifier into the frame's view title.
            base.OnModelPropertyChanged(sender, e);

            if (e.PropertyName == TextResources.SWIdentifier)
            {
                this.Frame.ViewTitle = this.instance.Identifier;
            }
        }

        /// <summary>
        /// Clean up managed resources method
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Inner items are disposed before base cleanup clears the parent link. Iterating over
            // a ToList copy keeps the loop off the live collection.
            if (this.InnerItems != null)
            {
                foreach (IDisposable innerItem in this.InnerItems.Cast<IDisposable>().ToList())
                {
                    innerItem.Dispose();
                }
                this.InnerItems = null;
            }
            base.CleanUpmanagedResources();
        }
        #region IContextualHelpProvider

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (this.instance is LogicalEthernetNetwork)
            {
                return new HelpContext("TE.EthernetNwEntityProperties", false, "");
            }
            if (this.instance is ModbusTcpDevice)
            {
                return new HelpContext("TE.ModbusProperties", false, "");
            }
            // For other entity types the frame's content answers when it provides help. Otherwise
            // the default topology explorer topic is used.
            if (this.Frame.Content is IContextualHelpProvider)
            {
                return (this.Frame.Content as IContextualHelpProvider).GetHelpContext(item, invokeContext);
            }
            return new HelpContext("TE.TopologyExplorer", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Mirrors the branches of GetHelpContext, so it is false exactly when GetHelpContext
            // would return the default topic.
            return this.instance is LogicalEthernetNetwork || this.instance is ModbusTcpDevice ||
                    this.Frame.Content is IContextualHelpProvider;
        }
        #endregion IContextualHelpProvider
    }
}
