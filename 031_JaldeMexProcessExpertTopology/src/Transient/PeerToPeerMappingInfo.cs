/*
 * Extends MbTcpMappingInfo with a peer-to-peer variable list and partner executable details, and
 * externalizes the result. Write flattens the live Server and Client resources into type names
 * plus the identifiers and root types of their parent devices. Read only stores those strings.
 * Import later turns them back into resource objects: it looks up each root entity, then the
 * device under it, then a resource of the recorded type. The order of use is therefore Write, then
 * Read, then Import.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class PeerToPeerMappingInfo : MbTcpMappingInfo
    {
        /// <summary>
        /// The list is written as one value and read back as a List&lt;MappedVariableRecord&gt;, so
        /// any IList assigned here comes back as a List after a round trip.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<MappedVariableRecord> VariableList { get; set; }

        public string UniqueIdentifier { get; set; }

        public string PartnerExecutableName { get; set; }
        public string PartnerExecutablePath { get; set; }
        public string PartnerExecutableParent { get; set; }

        public override void Write(IWriter writer)
        {
            writer.Write("Order", Order);
            writer.Write("ScanRate", ScanRate);
            writer.Write("TimeOut", TimeOut);
            writer.Write("HoldLastValue", HoldLastValue);
            writer.Write("ReadDescription", ReadDescription);
            writer.Write("WriteDescription", WriteDescription);
            writer.Write("ServerCommunicationService", ServerCommunicationService);
            writer.Write("PartnerExecutableName", PartnerExecutableName);
            writer.Write("PartnerExecutableParent", PartnerExecutableParent);
            writer.Write("PartnerExecutablePath", PartnerExecutablePath);
            writer.Write("ServerExecutableKey", ServerExecutableKey);
            writer.Write("ClientIoScannerKey", ClientIoScannerKey);
            writer.Write("ReadSize", ReadSize);
            writer.Write("WriteSize", WriteSize);
            writer.Write("IsPeerToPeer", IsPeerToPeer);
            writer.Write("VariableList", VariableList);
            writer.Write("UniqueIdentifier", UniqueIdentifier);
            // From here on the resources must be set. Server must be a ServerResource and Client a
            // ClientResource, each with a Parent that has a RootEntity; otherwise the casts or
            // member accesses throw.
            writer.Write("ServerResourceType", Server.GetType().FullName);
            writer.Write("ClientResourceType", Client.GetType().FullName);
            writer.Write("ServerResourceParentIdentifier", ((ServerResource)Server).Parent.Identifier);
            writer.Write("ServerResourceRootIdentifier", ((ServerResource)Server).Parent.RootEntity.Identifier);
            writer.Write("ClientResourceParentIdentifier", ((ClientResource)Client).Parent.Identifier);
            writer.Write("ClientResourceRootIdentifier", ((ClientResource)Client).Parent.RootEntity.Identifier);
            writer.Write("ClientResourceRootType", ((ClientResource)Client).Parent.RootEntity.GetType().FullName);
            // The server parent's root type is written under IoScannerOwnerRootType, and Import
            // pairs it with ServerResourceRootIdentifier to find the server side.
            writer.Write("IoScannerOwnerRootType", ((ServerResource)Server).Parent.RootEntity.GetType().FullName);
        }

        public override void Read(IReader reader)
        {
            Order = reader.Read<int>("Order");
            ScanRate = reader.Read<int>("ScanRate");
            TimeOut = reader.Read<int>("TimeOut");
            HoldLastValue = reader.Read<bool>("HoldLastValue");
            ReadDescription = reader.Read<string>("ReadDescription");
            WriteDescription = reader.Read<string>("WriteDescription");
            ServerCommunicationService = reader.Read<string>("ServerCommunicationService");
            PartnerExecutableName = reader.Read<string>("PartnerExecutableName");
            PartnerExecutableParent = reader.Read<string>("PartnerExecutableParent");
            PartnerExecutablePath = reader.Read<string>("PartnerExecutablePath");
            // Both keys are read back as long.
            ServerExecutableKey = reader.Read<long>("ServerExecutableKey");
            ClientIoScannerKey = reader.Read<long>("ClientIoScannerKey");
            ReadSize = reader.Read<int>("ReadSize");
            WriteSize = reader.Read<int>("WriteSize");
            IsPeerToPeer = reader.Read<bool>("IsPeerToPeer");
            VariableList = reader.Read<List<MappedVariableRecord>>("VariableList");
            UniqueIdentifier = reader.Read<string>("UniqueIdentifier");
            // These eight values are only strings; Server and Client keep their previous values
            // until Import runs.
            ServerResourceType = reader.Read<string>("ServerResourceType");
            ClientResourceType = reader.Read<string>("ClientResourceType");
            ServerResourceParentIdentifier = reader.Read<string>("ServerResourceParentIdentifier");
            ServerResourceRootIdentifier = reader.Read<string>("ServerResourceRootIdentifier");
            ClientResourceParentIdentifier = reader.Read<string>("ClientResourceParentIdentifier");
            ClientResourceRootIdentifier = reader.Read<string>("ClientResourceRootIdentifier");
            ClientResourceRootType = reader.Read<string>("ClientResourceRootType");
            IoScannerOwnerRootType = reader.Read<string>("IoScannerOwnerRootType");
        }

        public override void Import()
        {
            // The lookup takes the stored identifier and type name; a null result skips the server
            // side and leaves Server unchanged.
            var rootEntity = DomainRoot.GetTopologyRootEntityBy(ServerResourceRootIdentifier, IoScannerOwnerRootType);
            if (rootEntity != null)
            {
                // The device is found by its root entity and identifier; if several match, the
                // first one returned is used.
                var rootServerDevice = SvcExecutionContext.Current.DataProvider.Where<Device>("RootEntity = ? AND Identifier = ?", rootEntity, ServerResourceParentIdentifier).FirstOrDefault();
                if (rootServerDevice != null)
                {
                    // The resource is matched by its exact runtime type full name. If no resource
                    // of the recorded type is on the device, Server becomes null; if there are
                    // several, the first one wins.
                    Server = rootServerDevice.PhysicalResources.OfType<ServerResource>().FirstOrDefault(s => s.GetType().FullName == ServerResourceType);
                }
            }

            // The client side is resolved on its own, so one side can be restored while the other
            // is not.
            var rootClientEntity = DomainRoot.GetTopologyRootEntityBy(ClientResourceRootIdentifier, ClientResourceRootType);
            if (rootClientEntity != null)
            {
                var rootClientDevice = SvcExecutionContext.Current.DataProvider.Where<Device>("RootEntity = ? AND Identifier = ?", rootClientEntity, ClientResourceParentIdentifier).FirstOrDefault();
                if (rootClientDevice != null)
                {
                    Client = rootClientDevice.PhysicalResources.OfType<ClientResource>().FirstOrDefault(s => s.GetType().FullName == ClientResourceType);
                }
            }
        }
    }
}
