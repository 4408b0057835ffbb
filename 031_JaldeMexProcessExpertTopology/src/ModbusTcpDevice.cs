/*
 * Builds a Modbus TCP device-IO. The constructor adds an MbTcpServer physical resource linked to
 * the first built-in socket, then attaches and applies that server's logical configuration, then
 * syncs the IoDeviceServer resources with the reference instance. UpdateIoDeviceServerResources
 * keeps one IoDeviceServer for each enabled $MBTCPService interface in the Server role, keyed by
 * the interface's full path. It runs again after each ApplyTemplate.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// implementation of base device-io
    /// </summary>
    [Persistible, DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ModbusTcpDevice : BaseDeviceIo
    {
        /// <summary>
        /// entity type of modbus device-io
        /// </summary>
        public override string EntityType
        {
            get
            {
                return "Modbus TCP Device-IO";
            }
        }

        /// <summary>
        /// create an instance of etherent device-io
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="templateIdentifier"></param>
        /// <param name="templateVersion"></param>
        internal ModbusTcpDevice(string identifier, string templateIdentifier, string templateVersion) : base(identifier, templateIdentifier, templateVersion)
        {
            // Order matters: the configuration step looks up the MbTcpServer that
            // CreatePhysicalResources adds, so if the calls were swapped it would find none and
            // add no configuration.
            CreatePhysicalResources();
            CreateMbTcpServerPhysicalConfiguration();
            UpdateIoDeviceServerResources();
        }

        private void CreatePhysicalResources()
        {
            var mbTcpServer = new MbTcpServer(this);
            AddPhysicalResource(mbTcpServer);

            //link communication module to first channel
            var firstSocket = BuiltInCommunicationSockets?.FirstOrDefault();
            // With no built-in sockets, the server is still added but stays unlinked.
            firstSocket?.LinkCommunicationResource(mbTcpServer);
        }

        private void CreateMbTcpServerPhysicalConfiguration()
        {
            var mbTcpServer = PhysicalResources.OfType<MbTcpServer>().FirstOrDefault();
            if (mbTcpServer != null)
            {
                var mbTcpServerLogicalConfiguration = new MbTcpServerLogicalConfiguration(mbTcpServer);
                PhysicalConfiguration.AddConfigurationElement(mbTcpServerLogicalConfiguration);
                mbTcpServerLogicalConfiguration.ApplyTemplate();
            }
        }

        /// <summary>
        /// create logical and physcial configuration info
        /// </summary>
        public override void ApplyTemplate()
        {
            base.ApplyTemplate();
            // Base template application can change the exposed interfaces, so the servers are
            // synced again afterwards.
            UpdateIoDeviceServerResources();
        }

        internal void UpdateIoDeviceServerResources()
        {
            var ioScanners = new List<IoDeviceServer>();
            foreach (var intf in ReferenceInstance.ExposedInterfaces.Where(i => i.TemplateIdentifier == "$MBTCPService" && i.Role == RoleType.Server && i.IsEnabled))
            {
                // Matching on the interface full path reuses an existing server with its socket
                // link; a new one is made and linked only for an interface not yet matched.
                var ioScanner = PhysicalResources.OfType<IoDeviceServer>().FirstOrDefault(ioDeviceServer => ioDeviceServer.Identifier == intf.FullPath);
                if (ioScanner == null)
                {
                    ioScanner = new IoDeviceServer(this);
                    AddPhysicalResource(ioScanner);

                    //Link all I/O scanner to first ethernet port 
                    var firstSocket = BuiltInCommunicationSockets?.FirstOrDefault();
                    firstSocket?.LinkCommunicationResource(ioScanner);
                }

                ioScanner.Identifier = intf.FullPath;
                // UnitId is read again on each call from the DeviceID parameter under the
                // interface's path, so parameter edits reach the server.
                ioScanner.UnitId = ReferenceInstance.GetParameterValue(Utils.BuildIncludePath(intf.FullPath, "DeviceID"));
                ioScanners.Add(ioScanner);
            }
            // ToList takes a copy so that Delete can change PhysicalResources while this loop
            // runs.
            foreach (var ioDeviceServer in PhysicalResources.OfType<IoDeviceServer>().ToList())
            {
                // A server matched by no qualifying interface in this pass is unlinked from the
                // first socket and deleted.
                if (!ioScanners.Contains(ioDeviceServer))
                {
                    var firstSocket = BuiltInCommunicationSockets?.FirstOrDefault();
                    firstSocket?.UnlinkCommunicationResource(ioDeviceServer);
                    Delete(ioDeviceServer);
                }
            }
        }
    }
}
