/*
 * Maintains the per-device network choices in a dialog of Ethernet devices. The constructor
 * subscribes to each row's selection-change event. When one row changes, OnNetworkSelectionChanged
 * looks for other devices that share a non-loopback IP address with the changed device. It removes
 * the newly chosen network from their lists. It hands the previously chosen network back through
 * CheckNetworkOtherDevice and ModifyNetwork once no other address-sharing device still holds it.
 * The rows share the EthernetDeviceInfo models behind them, whose SelectedNetwork is updated in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using BaseWindow=JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BaseWindow;
using System.Net;
using System;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class NetworkSelectionsViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
    {
        public string FirstColumnHeader { get; private set; }

        public string SecondColumnHeader { get; private set; }

        /// <summary>
        /// True as soon as any row reports NetworkChange; an empty row list gives false.
        /// </summary>
        public bool IsNetworkSelectionChanged
        {
            get
            {
                return NetworkSelectionViewModelList.Any(e => e.NetworkChange);
            }
        }

        public bool SortingAllowed { get; private set; }

        public string Message
        {
            get { return TopologyTextResources.NetworkMessage; }
        }

        public IEnumerable<NetworkSelectionViewModel> NetworkSelectionViewModelList { get; private set; }

        public NetworkSelectionsViewModel(FeedbackRequestContext feedbackRequestContext, string firstColumn, string secondColumn, IList<NetworkSelectionViewModel> networkSelectionViewModelList)
            : base(feedbackRequestContext)
        {
            FirstColumnHeader = firstColumn;
            SecondColumnHeader = secondColumn;
            // The rows are copied into a new list, so later changes to the caller's list do not
            // alter the set this dialog iterates; the row objects themselves are shared.
            NetworkSelectionViewModelList = new List<NetworkSelectionViewModel>(networkSelectionViewModelList);
            foreach (var networkSelectionViewModel in networkSelectionViewModelList)
            {
                networkSelectionViewModel.NetworkSelectionChangedEvent += OnNetworkSelectionChanged;
            }
        }
        
        /// <summary>
        /// Keeps the network lists of devices that share an IP address consistent. For example, if
        /// devices A and B both hold a non-loopback address and A switches from "Net1" to "Net2",
        /// then "Net2" is removed from B's choices, and "Net1" is offered to B again unless a third
        /// device sharing B's addresses still selects it.
        /// </summary>
        private void OnNetworkSelectionChanged(NetworkSelectionViewModel sender, string oldSelectedNetwork)
        {
            EthernetDeviceInfo currentDevice = (EthernetDeviceInfo)sender.Model;
            currentDevice.SelectedNetwork = sender.SelectedNetwork;
            foreach (var networkviewmodel in NetworkSelectionViewModelList)
            {
                // ipChange stays true unless the compared device shares at least one non-loopback
                // address with the changed device. IPAddress.Parse throws FormatException for text
                // that is not an IP address.
                bool ipChange = true;
                EthernetDeviceInfo edeviceToCompare = (EthernetDeviceInfo)networkviewmodel.Model;
                foreach (string ipAds in edeviceToCompare.IpAddresses)
                {
                    IPAddress tempIPAddress = IPAddress.Parse(ipAds);
                    if (currentDevice.IpAddresses.Contains(ipAds) && !IPAddress.IsLoopback(tempIPAddress))
                    {
                        ipChange = false;
                        break;
                    }
                }
                // The reference check skips the changed device itself, which always matches its
                // own addresses.
                if (edeviceToCompare != currentDevice && !ipChange)
                {
                    // Entries containing the not-assigned text are never removed from other rows'
                    // choices.
                    if (!currentDevice.SelectedNetwork.Contains(TextResources.NotAssigned))
                    {
                        networkviewmodel.Networks.Remove(currentDevice.SelectedNetwork);
                    }

                    if (!oldSelectedNetwork.Contains(TextResources.NotAssigned))
                    {
                        List<NetworkSelectionViewModel> networkListHolder = NetworkSelectionViewModelList.ToList();
                        ICollection<string> ipList = ((EthernetDeviceInfo) networkviewmodel.Model).IpAddresses.ToList();
                        // Both the changed device and the compared device are ignored, so only
                        // third devices sharing the compared device's addresses can keep the old
                        // network blocked.
                        if (CheckNetworkOtherDevice(oldSelectedNetwork, networkListHolder, ipList,
                            new List<EthernetDeviceInfo> {currentDevice, edeviceToCompare}))
                        {
                            //No more conflict make available old network
                            ModifyNetwork(oldSelectedNetwork, networkviewmodel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the old network before the first assigned entry that sorts after it by ordinal
        /// comparison, or appends it if none does. For example, with ["Net1","Net3"] and old
        /// "Net2", index 0 compares below, index 1 compares above, so the result is
        /// ["Net1","Net2","Net3"].
        /// </summary>
        private static void ModifyNetwork(string oldSelectedNetwork, NetworkSelectionViewModel networkViewModel)
        {
            bool hasInserted = false;
            for (int i = 0; i < networkViewModel.Networks.Count; i++)
            {
                if (!networkViewModel.Networks[i].Contains(TextResources.NotAssigned) &&
                    string.CompareOrdinal(networkViewModel.Networks[i], oldSelectedNetwork) >= 1)
                {
                    networkViewModel.Networks.Insert(i, oldSelectedNetwork);
                    hasInserted = true;
                    break;
                }
            }
            if (!hasInserted)
            {
                networkViewModel.Networks.Add(oldSelectedNetwork);
            }
        }

        //If the selected network of all device except the ignore network is different from the oldSelected network, then return true
        //If the selected network of all device except the ignore network is same as the oldSelected network, then return false
        private static bool CheckNetworkOtherDevice(string oldSelectedNetwork, IEnumerable<NetworkSelectionViewModel> networkListHolder, ICollection<string> ipList, IEnumerable<EthernetDeviceInfo> ignoreNetworks)
        {
            // All returns true for an empty sequence, so with no other rows the old network is
            // always released.
            return networkListHolder.All(network =>
            {
                return ignoreNetworks.Contains(network.Model) || oldSelectedNetwork != (network.SelectedNetwork) || !((EthernetDeviceInfo)network.Model).IpAddresses.Any(ipList.Contains);
            });
        }

        /// <summary>
        /// Every help request for this dialog resolves to the same fixed help key.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("TE.StationNodePhysicalConnectionDialog", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
