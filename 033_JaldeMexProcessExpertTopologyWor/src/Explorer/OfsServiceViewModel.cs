/*
 * Explorer tree node for an OFS service handler. Construction is passed straight to
 * ServiceHandlerViewModel. The class supplies the OFS type label and chooses contextual help by
 * how help was invoked and how many inner items are selected. A toolbar request with several items
 * selected gets a general multi-selection notice. Every other request opens the OFS station node
 * configuration topic.
 */
using Microsoft.Practices.Unity;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.Data.Business.AddressManagement;
using JaldeMex.ProcessExpert.Data.ServiceFramework.Templatization;
using JaldeMex.ProcessExpert.PeSystems.Contract.BL.Repositories;
using JaldeMex.ProcessExpert.PeSystems.Contract.Business.Models;
using JaldeMex.ProcessExpert.ClientEssentials.DataFramework.Entity;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DataContextNavigation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ResourceAccessor;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Validation;
using JaldeMex.ProcessExpert.Communication.Contract.BL;
using JaldeMex.ProcessExpert.Communication.Contract.Business.OFS;
using JaldeMex.ProcessExpert.Data.Business.DomainSpecificApplications;
using JaldeMex.ProcessExpert.WorkAreaBundles.InstantiationWorkArea.InstantiationProject.Explorer;
using JaldeMex.ProcessExpert.WorkAreaBundles.SystemsWorkArea.SystemsProject.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Query;
using JaldeMex.ProcessExpert.Utilities.Collections;
using JaldeMex.ProcessExpert.DataType.BL.Repositories;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Validation.ValidationProperty;
using JaldeMex.ProcessExpert.Communication.Contract;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBoxDialog;
using JaldeMex.Building.Common.Contract.DM;
using JaldeMex.ProcessExpert.Data;
using CommonResources = JaldeMex.ProcessExpert.CommonResources.Resources;
using System.Transactions;
using JaldeMex.ProcessExpert.Utilities.Serialization;
using JaldeMex.ProcessExpert.Repository.BL;
using JaldeMex.ProcessExpert.Utilities.ExtensionMethods;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class OfsServiceViewModel : ServiceHandlerViewModel
    {
        /// <summary>
        /// Takes the general topology BaseEntity rather than a narrower type and adds no setup of
        /// its own.
        /// </summary>
        public OfsServiceViewModel(Topology.BaseEntity model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
        }

        #region Properties

        public override string DisplayTypeName
        {
            // Label shown as this node's type in the explorer, in place of the base text.
            get { return Resources.TopologyTextResources.OFS; }
        }

        #endregion

        #region Contextual Help

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Both conditions must hold. With two items selected but help opened from a
            // non-toolbar context, the code falls through to the OFS topic. A toolbar request with
            // exactly one item selected does the same.
            if (invokeContext == ContextualHelpInvokeContext.Toolbar && GetInnerContentSelectedItemCount() > 1)
            {
                // Shows an informational notice instead of a topic, since no single item's help
                // applies.
                return new HelpContext(CommonResources.Resources.TextResources.ContextualHelpMultiSelection, TrailSeverity.Information);
            }
            // Default topic key, used for every non-toolbar request and for toolbar requests with
            // one or no selected item.
            return new HelpContext("TE.StationNodeOfsConfiguration");
        }

        #endregion

    }
}
