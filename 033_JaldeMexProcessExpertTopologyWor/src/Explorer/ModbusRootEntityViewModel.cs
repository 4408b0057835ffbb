/*
 * Explorer node view model for a Modbus device I/O root entity that adds only a display type name
 * and contextual help to DeviceIoRootViewModel. Its help rule gives a multi-selection warning when
 * more than one inner-content item is selected and otherwise points to the Modbus entity topic. It
 * accepts every help request without checking where the request came from.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Topology;
using UpdateReplaceHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using Instance = JaldeMex.ProcessExpert.Instantiation.Instance;
using PropertyBroker = JaldeMex.ProcessExpert.Presentation.PropertyBroker;
using JaldeMex.ProcessExpert.Topology.Locama;
using JaldeMex.ProcessExpert.Proxy;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class ModbusRootEntityViewModel : DeviceIoRootViewModel
    {

        /// <summary>
        /// Passes all arguments unchanged to the base class; no Modbus-specific state is set up
        /// here.
        /// </summary>
        public ModbusRootEntityViewModel(DeviceIoRootEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
        }

        /// <summary>
        /// getter for  DisplayTypeName of a I/O device
        /// </summary>
        public override string DisplayTypeName
        {
            get
            {
                return TopologyTextResources.ModbusEntity;
            }
            
        }

        /// <summary>
        /// A MultiSelection request with two or more selected inner items gets the warning. A
        /// MultiSelection request with one item, and every other invoke context, falls through to
        /// the Modbus topic key.
        /// </summary>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.MultiSelection)
            {
                if (GetInnerContentSelectedItemCount() > 1)
                {
                    return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Warning);
                }
            }
            return new HelpContext("TE.ModbusEntity", false, "");
        }

        /// <summary>
        /// Returns true for any item and context, so this node claims every help request routed to
        /// it.
        /// </summary>
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
