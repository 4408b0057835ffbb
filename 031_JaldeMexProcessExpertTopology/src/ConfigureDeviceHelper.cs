/*
 * Static helpers that offer and apply physical links between each device's first built-in Ethernet
 * socket and the logical Ethernet networks, plus input checks for IP, MAC, subnet, identifier and
 * read/write length values. FillEligibleNetwork builds one EthernetDeviceInfo per device through
 * CreateNetworkSelection, keeps the devices with a usable IP, and throws PhysicalLinkException
 * unless IsAnyModuleConfigured passes. CreatePhysicalConnectionsBasedOnFeedback takes such
 * selections, each naming a chosen network, and deletes and re-creates connections to match.
 * Network data comes from SvcExecutionContext.Current.DataProvider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    public static class ConfigureDeviceHelper
    {
        public static IList<EthernetDeviceInfo> FillEligibleNetwork(IEnumerable<Device> ethernetCommunicationModule)
        {
            var deviceNetworkSelectionList = new List<EthernetDeviceInfo>();
            foreach (var device in ethernetCommunicationModule)
            {
                // Each device's first built-in socket is expected to be an EthernetSocket; for any
                // other type the as-cast gives null, which CreateNetworkSelection then
                // dereferences.
                var moduleEthernetModuleChannel = device.BuiltInCommunicationSockets[0] as EthernetSocket;
                EthernetDeviceInfo networkSelection = CreateNetworkSelection(moduleEthernetModuleChannel, device.Identifier);
                if (IsValidIpAddress(moduleEthernetModuleChannel.Address)
                    && !moduleEthernetModuleChannel.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
                {
                    deviceNetworkSelectionList.Add(networkSelection);
                }
            }

            // Every kept selection holds its address, so this check fails only when no device was
            // kept or no LogicalEthernetNetwork exists.
            if (!IsAnyModuleConfigured(deviceNetworkSelectionList))
            {
                throw new PhysicalLinkException("Physical connection is not possible because of one of the following reasons:\n- No communication module exists.\n- Communication module has no valid IP address.\n- No ethernet network exists.");
            }

            return deviceNetworkSelectionList;
        }

        public static void CreatePhysicalConnectionsBasedOnFeedback(IList<EthernetDeviceInfo> selection, IEnumerable<Device> deviceList)
        {
            // Connections to create are gathered here and made only after the loop, so every
            // existing connection that must go is deleted before any new one is made; a second
            // queued selection for the same device makes Add throw.
            var deleteAndCreate = new Dictionary<Device, LogicalEthernetNetwork>();

            foreach (var networkSelection in selection)
            {
                // A null ethernetNw is treated as no target: an existing connection is still
                // deleted, but nothing is queued.
                var ethernetNw = SvcExecutionContext.Current.DataProvider.First<LogicalEthernetNetwork>("Identifier = ?", networkSelection.SelectedNetwork);

                var moduleEthernetChannel = deviceList.FirstOrDefault(device => device.Identifier == networkSelection.Device);
                if (moduleEthernetChannel != null)
                {
                    var ethernetModuleChannel = (EthernetSocket)moduleEthernetChannel.BuiltInCommunicationSockets[0];
                    LogicalEthernetNetwork existedEthernetNw = ethernetModuleChannel.ConnectedNetwork;

                    NotificationHelper.SendNotification("Update", moduleEthernetChannel.FullPath, "Physical Connection", "Device", false);
                    if (null != existedEthernetNw)
                    {
                        // If the chosen network is the current one, nothing changes; otherwise the
                        // old connection is removed through the socket's ConnectionPoint, and the
                        // new network is queued when there is one.
                        if (existedEthernetNw != ethernetNw)
                        {
                            existedEthernetNw.DeletePhysicalConnection(ethernetModuleChannel.ConnectionPoint);
                            if (ethernetNw != null)
                            {
                                deleteAndCreate.Add(moduleEthernetChannel, ethernetNw);
                            }
                        }
                    }
                    else
                    {
                        if (ethernetNw != null)
                        {
                            deleteAndCreate.Add(moduleEthernetChannel, ethernetNw);
                        }
                    }
                }
            }

            foreach (KeyValuePair<Device, LogicalEthernetNetwork> item in deleteAndCreate)
            {
                item.Value.CreatePhysicalConnection(item.Key.BuiltInCommunicationSockets[0] as EthernetSocket);
            }

            // Progress is reported once, after all connections are made, even when nothing
            // changed.
            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }

        public static EthernetDeviceInfo CreateNetworkSelection(EthernetSocket channel, string identifier)
        {
            IEnumerable<LogicalEthernetNetwork> ethernetNetworks = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>();
            var networkSelection = new EthernetDeviceInfo() { Device = identifier };

            networkSelection.IpAddresses = new List<string>();

            // IpAddresses holds at most the socket's single address, and stays empty when that
            // address is invalid or starts with "0.".
            if (IsValidIpAddress(channel.Address) && !channel.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
            {
                networkSelection.IpAddresses.Add(channel.Address);
            }

            // SelectedNetwork starts as the identifier of the network the socket is connected to
            // now, or string.Empty when it has none.
            networkSelection.SelectedNetwork = channel.ConnectedNetwork != null ? channel.ConnectedNetwork.Identifier : string.Empty;

            var eligibleNetworks = new List<string>();
            // Every network is asked CanCreatePhysicalConnection for this socket; the failure
            // reason is discarded, and only the identifiers of eligible networks are kept.
            foreach (var nw in ethernetNetworks)
            {
                string reasonForFailure;
                if (nw.CanCreatePhysicalConnection(channel, out reasonForFailure))
                {
                    eligibleNetworks.Add(nw.Identifier);
                }
            }

            networkSelection.EligibleNetworks = eligibleNetworks;

            return networkSelection;
        }

        public static bool IsAnyModuleConfigured(IEnumerable<EthernetDeviceInfo> networkSelections)
        {
            bool allowConfiguration = false;
            bool isNetworkExists = SvcExecutionContext.Current.DataProvider.Any<LogicalEthernetNetwork>();
            foreach (var networkSelection in networkSelections)
            {
                if (isNetworkExists)
                {
                    allowConfiguration = networkSelection.IpAddresses.Any(address => false == string.IsNullOrWhiteSpace(address));
                    if (allowConfiguration)
                    {
                        break;
                    }
                }
            }

            return allowConfiguration;
        }

        public static bool IsValidIpAddress(string address)
        {
            return false == string.IsNullOrWhiteSpace(address)
                   && 4 == address.Split('.').Length
                   && IsValidAddress(address)
                   && false == address.Equals(
                                 string.Format(
                                     CultureInfo.InvariantCulture,
                                     "{0}.{1}.{2}.{3}",
                                     "255",
                                     "255",
                                     "255",
                                     "255"));
        }

        public static bool IsValidMacAddress(string address, out string result)
        {
            var reasonForFailure = string.Empty;
            // Because of short-circuit order, only IsValidDeviceAddress fills the reason, so blank
            // input or input without six hyphen-separated parts returns false with an empty
            // reason. For example, 00-1a-2B-3c-4D-5e is valid, while 00-00-00-00-00-00 is rejected
            // in any letter case.
            bool isValid = false == string.IsNullOrWhiteSpace(address)
                           && 6 == address.Split('-').Length
                           && IsValidDeviceAddress(address, out reasonForFailure)
                           && false
                              == address.Equals("00-00-00-00-00-00", StringComparison.OrdinalIgnoreCase);
            result = reasonForFailure;
            return isValid;
        }

        public static bool IsvalidIdentifier(string identifier)
        {
            // Blank input throws NotSupportedException instead of returning false.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new NotSupportedException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Value cannot be empty. Please enter a valid name."));
            }

            // A valid identifier has no special character as judged by
            // ContainsSpecialCharacter(true), at most 16 characters and no space; a 17-character
            // name returns false.
            return !identifier.ContainsSpecialCharacter(true) 
                    && identifier.Length <= 16 
                    && (false == identifier.Contains(" "));
        }

        private static bool IsValidDeviceAddress(string macAddress, out string reasonForFailure)
        {
            // The space check runs before the pattern so that this case gets its own reason text,
            // which keeps an unfilled {0} placeholder.
            if (macAddress.Contains(" "))
            {
                reasonForFailure = "'{0}' is not a valid MAC Address, Please remove the empty space(s)";
                return false;
            }

            // The pattern needs exactly six two-digit hex groups joined by hyphens, in either
            // letter case, so colons or dots as separators fail.
            var ctrl = new Regex(@"^[0-9A-Fa-f]{2}-[0-9A-Fa-f]{2}-[0-9A-Fa-f]{2}-[0-9A-Fa-f]{2}-[0-9A-Fa-f]{2}-[0-9A-Fa-f]{2}$");
            bool isValid = ctrl.IsMatch(macAddress);
            reasonForFailure = string.Empty;
            return isValid;
        }

        private static bool IsValidAddress(string address)
        {
            IPAddress ipaddress;
            return IPAddress.TryParse(address, out ipaddress);
        }

        public static bool IsValidSubnetMask(string address)
        {
            bool isValid = true;

            if (!string.IsNullOrWhiteSpace(address))
            {
                IPAddress checkAddress;
                if ((4 != address.Split('.').Length)
                    || false == IPAddress.TryParse(address, out checkAddress)
                    || address.StartsWith("0.", StringComparison.OrdinalIgnoreCase)
                    || address.Equals(
                        string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", "255", "255", "255", "255")))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        public static bool IsValidReadWriteLength(string newValue, string identifier, string valueToCompare, out string reasonForFailure)
        {
            reasonForFailure = string.Empty;
            // The method returns false with a reason only for a blank entry, or when both values
            // parse as integers equal to 0. For example, "0" against "0" fails, "0" against "64"
            // passes, and text that does not parse also passes.
            if (string.IsNullOrWhiteSpace(newValue))
            {
                reasonForFailure = string.Format("{0} cannot be empty", identifier);
                return false;
            }

            int enteredLength;
            int referenceLength;
            // Parsing uses the current culture with NumberStyles.Number, so group separators and
            // surrounding whitespace are accepted.
            if (int.TryParse(newValue, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out enteredLength) 
                && int.TryParse(valueToCompare, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out referenceLength)
                && enteredLength == 0 
                && referenceLength == 0)
            {
                reasonForFailure = string.Format("Both read length and write length cannot be 0");
                return false;
            }
            return true;
        }

        public static void CleanupTempConfigurationFile(string topologyConfigFolder)
        {
            // This recursively deletes a folder under Folders.Temporary, such as the GUID-named
            // folder made by CreateCommunicationModuleAddressMapperFile; the argument is the
            // folder name, not the returned file path.
            Directory.Delete(Path.Combine(Folders.Temporary, topologyConfigFolder), true);
        } 
  
        public static string CreateCommunicationModuleAddressMapperFile(IEngine engine)
        {
            // The document gets a Modules root with one Module element per key of
            // engine.CommunicationModules, carrying its NetworkInterfaceName as ModuleName and its
            // Address as IPAddress.
            var xmlDoc = new XmlDocument();
            var xmlDeclarationNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(xmlDeclarationNode);

            var rootNode = xmlDoc.CreateElement("Modules");
            xmlDoc.AppendChild(rootNode);

            // Each call writes into a new GUID-named folder under Folders.Temporary and returns
            // the full path of CommunicationIPConfig.xml inside it.
            var directoryName = Path.Combine(Folders.Temporary, Guid.NewGuid().ToString());
            Directory.CreateDirectory(directoryName);
            var xmlName = Path.Combine(directoryName, "CommunicationIPConfig.xml");

            foreach (var kp in engine.CommunicationModules)
            {
                var moduleNode = xmlDoc.CreateElement("Module");
                rootNode.AppendChild(moduleNode);

                var attribute = xmlDoc.CreateAttribute("ModuleName");
                attribute.Value = kp.Key.NetworkInterfaceName; 
                moduleNode.Attributes.Append(attribute);

                var address = xmlDoc.CreateAttribute("IPAddress");
                address.Value = kp.Key.Address;
                moduleNode.Attributes.Append(address);

                rootNode.AppendChild(moduleNode);
                xmlDoc.AppendChild(rootNode);
            }

            xmlDoc.Save(xmlName);
            return xmlName;
        }
    }
}
