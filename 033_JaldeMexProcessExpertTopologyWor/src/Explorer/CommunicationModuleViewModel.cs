/*
 * Wraps a CommunicationModuleInfo for display by copying its network interface name and address
 * into settable properties and exposing a formatted address built from those copies.
 */
using Telerik.Windows.Controls;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class CommunicationModuleViewModel : ViewModelBase
    {
        private readonly CommunicationModuleInfo communicationModuleInfo;

        public string CommunicationModuleName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Recomputed on every read from the current CommunicationModuleName and Address, so later
        /// changes to either property show up in the next read.
        /// </summary>
        public string FormattedAddress
        {
            get
            {
                {
                    return TopologyHelper.FormatIpAddress(CommunicationModuleName, Address);
                }
            }
        }

        public CommunicationModuleInfo CommunicationModuleInfo
        {
            get { return communicationModuleInfo; }
        }

        public CommunicationModuleViewModel(CommunicationModuleInfo communicationModuleInfo)
        {
            // The module's NetworkInterfaceName, not any other name, becomes the display name used
            // when formatting the address.
            this.CommunicationModuleName = communicationModuleInfo.NetworkInterfaceName;
            this.Address = communicationModuleInfo.Address;
            this.communicationModuleInfo = communicationModuleInfo;
        }
    }
}
