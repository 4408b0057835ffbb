/*
 * Explorer tree node for an Ethernet/IP device root. It hands its model, parent tree item and view
 * frame unchanged to DeviceIoRootViewModel, and its only own behaviour is the type name it
 * reports.
 */
using Microsoft.Practices.Unity;
using JaldeMex.ProcessExpert.ClientEssentials.DataFramework.Entity;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DataContextNavigation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Validation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Query;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Templatization.Contract.WorkArea;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class EthernetIpRootDeviceViewModel : DeviceIoRootViewModel
    {
        #region Constructor
        /// <summary>
        /// Accepts only an EthernetIpDeviceRootEntity as model, while the base constructor does all
        /// the setup.
        /// </summary>
        public EthernetIpRootDeviceViewModel(EthernetIpDeviceRootEntity model,
            IInnerContentContainerTreeItemViewModel parentViewModel,
            IViewFrame view)
            : base(model, parentViewModel, view)
        {
        }
        #endregion

        #region Properties

        public override string DisplayTypeName
        {
            // Replaces the base class's type label with this localized resource string.
            get { return TopologyTextResources.EtherneIpDevice; }
        }

        #endregion
    }
}
