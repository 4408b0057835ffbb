/*
 * Keeps the list of IO scanner blocks owned by a Modbus TCP mapping in step with the client and
 * server logical configurations. UpdateCommunicationConfiguration dispatches on the Action of an
 * MbTcpMappingInfo. Add has the client resource update its configuration, then looks up the new
 * block by key and records it. Update has the client apply the change. Remove drops variable
 * mappings, then the reference, then the client-side block. When this instance is also a
 * PeerToPeerCommunicationMapping, adds, updates and removes also create, refresh or clear that
 * mapping's read and write variable space for the block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using NLog;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Modbus communication mapping class.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class MbtcpCommunicationMapping : CommunicationMapping
    {
        #region fields
        #region private fields
        /// <summary>
        /// Backing store for the scanner blocks; all adds and removes in this class act on this
        /// field directly, because the public property hands out a read-only view.
        /// </summary>
        [DataMember(Name = "IoScannerItems")]
        [Persistent]
        private References<IoScannerBlock> ioScannerItems;
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Gets the  IoScannerItems.
        /// </summary>
        /// <value>The value of IoScannerItems.</value>
        [ExposeAsReadOnly]
        [Persistent]
        public IList<IoScannerBlock> IoScannerItems
        {
            get
            {
                // ReadOnlyCollection wraps the field rather than copying it, so callers see later
                // changes but cannot add or remove blocks themselves.
                return new ReadOnlyCollection<IoScannerBlock>(ioScannerItems);
            }

            private set
            {
                if (ioScannerItems != value)
                {
                    IList<IoScannerBlock> current = ioScannerItems;
                    // The incoming list is wrapped in a References owned by this mapping under the
                    // "IoScannerItems" name; the setter is private and the shown code calls it
                    // only from the constructor.
                    ioScannerItems = new References<IoScannerBlock>(value, this, "IoScannerItems", false);
                    OnModified("IoScannerItems", value, current);
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MbtcpCommunicationMapping"/> class.
        /// </summary>
        public MbtcpCommunicationMapping()
        {
            // A new mapping starts with no scanner blocks, so IsEmpty returns true until an Add
            // action runs.
            IoScannerItems = new List<IoScannerBlock>();
        }

        /// <summary>
        /// Determines whether the mapping is an empty mapping.
        /// </summary>
        /// <param name="info">Topology Client.</param>
        /// <returns>True if tbe mapping is empty.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serviceHub", Justification = "CommunicationMappingInfo Not required to use")]
        public override bool IsEmpty(CommunicationMappingInfo info)
        {
            // Emptiness depends only on whether any scanner block is held; the info argument is
            // not read.
            return !ioScannerItems.Any();
        }

        /// <summary>
        /// Updates the communication configuration by using MbTcpMappingInfo.
        /// </summary>
        /// <param name="mappingInfo">CommunicationMappingInfo</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "MbTcpMappingInfo is required")]
        public override void UpdateCommunicationConfiguration(CommunicationMappingInfo mappingInfo)
        {
            // The argument must be an MbTcpMappingInfo; any other type throws
            // InvalidCastException. Any Action other than Add, Update or Remove does nothing.
            var mbTcpInfo = (MbTcpMappingInfo)mappingInfo;

            switch (mbTcpInfo.Action)
            {
                case MappingAction.Add:
                    CreateIoScannerItem(mbTcpInfo);
                    break;
                case MappingAction.Update:
                    ((ClientResource)mappingInfo.Client).UpdateCommunicationConfiguration(mappingInfo);
                    // For peer-to-peer mappings, the mapping is locked and its variables are
                    // recomputed against the scanner block reopened by ClientIoScannerKey. Plain
                    // Modbus mappings only forward the update to the client.
                    var peerToPeer = this as PeerToPeerCommunicationMapping;
                    if (peerToPeer != null)
                    {
                        long scannerKey = ((MbTcpMappingInfo)mappingInfo).ClientIoScannerKey;
                        peerToPeer.LockForModification(Utils.GetIdentifier(peerToPeer));
                        peerToPeer.UpdateVariablesOnChannelUpdate(SvcExecutionContext.Current.DataProvider.Open<ClientIoScannerBlock>(scannerKey));
                    }

                    break;
                case MappingAction.Remove:
                    DeleteIoScannerItem(mbTcpInfo);
                    break;
            }
        }

        private void DeleteIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            // The block is found by key among the client configuration's ClientIoScannerBlock
            // entries. Variable mappings are removed while the block is still referenced, before
            // it leaves this list and the client configuration.
            var configuration = (MbTcpClientConfiguration)mappingInfo.ClientConfig;
            var scannerBlock =
                configuration.IoScannerItems.OfType<ClientIoScannerBlock>()
                    .FirstOrDefault(item => item.Key == mappingInfo.ClientIoScannerKey);
            RemoveVariableMappings(scannerBlock);

            ioScannerItems.Remove(scannerBlock);

            configuration.RemoveIoScannerItem(scannerBlock);
        }

        private void CreateIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            var resource = (ClientResource)mappingInfo.Client;
            var configuration = (MbTcpClientConfiguration)mappingInfo.ClientConfig;
            // The client configuration must be updated first, because the new block is looked up
            // in it right after. First throws InvalidOperationException if no block carries the
            // given key.
            resource.UpdateCommunicationConfiguration(mappingInfo);
            var scannerBlock =
                configuration.IoScannerItems.OfType<ClientIoScannerBlock>()
                    .First(line => line.Key == mappingInfo.ClientIoScannerKey);
            ioScannerItems.Add(scannerBlock);

            var peerToPeer = this as PeerToPeerCommunicationMapping;
            if (peerToPeer != null)
            {
                // Each newly added block gets an empty variable space for both Read and Write on a
                // peer-to-peer mapping.
                peerToPeer.AddEmptyVariableSpace(scannerBlock, VariableUsage.Read);
                peerToPeer.AddEmptyVariableSpace(scannerBlock, VariableUsage.Write);
            }
        }

        /// <summary>
        /// Removes the configuration from client.
        /// </summary>
        /// <param name="clientConfiguration">The client configuration.</param>
        public override void RemoveAllConfigurationFromClient(ClientLogicalConfiguration clientConfiguration)
        {
            var mbtcpClientLogicalConfiguration = (MbTcpClientConfiguration)clientConfiguration;
            // The loop iterates a snapshot from ToList, because it removes items from the same
            // collection it walks.
            foreach (var ioScannerItem in ioScannerItems.ToList())
            {
                ioScannerItems.Remove(ioScannerItem);
                mbtcpClientLogicalConfiguration.RemoveIoScannerItem(ioScannerItem);

                RemoveVariableMappings(ioScannerItem);
            }
        }

        private void RemoveVariableMappings(IoScannerBlock ioScannerItem)
        {
            var peerToPeer = this as PeerToPeerCommunicationMapping;
            if (peerToPeer != null)
            {
                // Both directions are handled from index 0 for this block. For a mapping that is
                // not peer-to-peer, this method does nothing.
                peerToPeer.RemoveVariableFromIndex(ioScannerItem, 0, VariableUsage.Read);
                peerToPeer.RemoveVariableFromIndex(ioScannerItem, 0, VariableUsage.Write);
            }
        }

        /// <summary>
        /// Removes the configuration from server.
        /// </summary>
        /// <param name="serverConfiguration">The server configuration.</param>
        public override void RemoveAllConfigurationFromServer(ServerLogicalConfiguration serverConfiguration)
        {
            var mbTcpServerLogicalConfiguration = (MbTcpServerLogicalConfiguration)serverConfiguration;
            // Only ClientIoScannerBlock entries count here. Each one's Source block is what gets
            // removed from the server configuration, and the list is taken before any removal
            // starts.
            foreach (var ioScannerItem in ioScannerItems.OfType<ClientIoScannerBlock>().Select(s => s.Source).ToList())
            {
                mbTcpServerLogicalConfiguration.RemoveIoScannerItem(ioScannerItem);
            }
        }
    }
}
