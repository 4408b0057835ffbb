/*
 * Builds the list for assigning an Ethernet device to a network: a not-assigned entry first, then
 * the device's eligible networks in sorted order, with the device's current network preselected.
 * The starting choice is kept so NetworkChange can tell whether the user picked a different entry.
 * A relay command bound to the list's selection change forwards a network name to any subscribers
 * of NetworkSelectionChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Utilities.MVVM;


namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// View model for NetworkSelectionView
    /// </summary>
    public class NetworkSelectionViewModel : ViewModelBase
    {


        public string DeviceIdentifier { get; set; }

        /// <summary>
        /// Network names
        /// </summary>
        public ObservableCollection<string> Networks { get; private set; }
        private string _selectedNetwork;
        /// <summary>
        /// Starting choice, stored with null or empty mapped to the not-assigned text so it matches
        /// the preselected placeholder entry.
        /// </summary>
        private readonly string initialNetwork;
        /// <summary>
        /// Gets or sets the selected network
        /// </summary>
        [RaisePropertyChangedAttribute]
        public string SelectedNetwork
        {
            get { return _selectedNetwork; }
            set
            {
                // The change notification is raised only when the value actually differs.
                if (_selectedNetwork != value)
                {
                    _selectedNetwork = value;
                    RaiseViewModelPropertyChanged("SelectedNetwork");
                }
            }
        }

        /// <summary>
        /// Delegate for network selection change
        /// </summary>
        public delegate void NetworkSelectionChangedEventHandler(NetworkSelectionViewModel sender, string networkName);

        /// <summary>
        /// Event for notifying network selection change
        /// </summary>
        public event NetworkSelectionChangedEventHandler NetworkSelectionChangedEvent;

        public RelayCommand<SelectionChangedEventArgs> SelectionChangedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkSelectionViewModel"/> class.
        /// </summary>

        public NetworkSelectionViewModel(EthernetDeviceInfo networkSelection)
            : base(networkSelection)
        {
            // Mapping an empty network to the not-assigned text keeps NetworkChange false when an
            // unassigned device is left unassigned.
            initialNetwork = String.IsNullOrEmpty(networkSelection.SelectedNetwork)
                ? TextResources.NotAssigned
                : networkSelection.SelectedNetwork;

            // SortedSet orders the names and drops duplicates, so {"B","A","B"} gives A then B;
            // the placeholder stays first because it is added before them.
            var tempSet = new SortedSet<string>(networkSelection.EligibleNetworks);
            Networks = new ObservableCollection<string> { TextResources.NotAssigned };
            // The placeholder is preselected here and replaced below when the device already has a
            // network.
            SelectedNetwork = TextResources.NotAssigned;
            foreach (var network in tempSet)
            {
                Networks.Add(network);
            }
            if (!String.IsNullOrEmpty(networkSelection.SelectedNetwork))
            {
                SelectedNetwork = networkSelection.SelectedNetwork;
            }
            DeviceIdentifier = networkSelection.Device;

            SelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(ExecuteNetworkSelectionChanged);
        }

        public bool NetworkChange
        {
            get
            {
                // Ordinal comparison, so an initial "Net1" against a selected "net1" counts as a
                // change.
                return string.CompareOrdinal(initialNetwork, SelectedNetwork) != 0;
            }

        }

        private void ExecuteNetworkSelectionChanged(SelectionChangedEventArgs obj)
        {
            if (NetworkSelectionChangedEvent != null)
            {
                // Passes the first item removed from the selection, which is the previously
                // selected network rather than the new one.
                NetworkSelectionChangedEvent(this, obj.RemovedItems[0].ToString());
            }
        }
    }
}
