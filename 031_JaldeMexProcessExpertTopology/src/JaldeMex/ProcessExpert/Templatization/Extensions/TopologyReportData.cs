/*
 * Builds report records for topology entities on request. Each public getter opens a new execution
 * context scope for the given database and opens one entity by id inside the request delegate. It
 * copies selected fields into a captured local, which is returned once ExecuteRequest is done.
 * When the entity is not found, the record getters return null and the report methods return
 * string.Empty. Equipment rows go through the private GetEquipmentRecord, which reads either a
 * ServiceHandler or an Equipment. Catalog is separate state that LoadTopologyReportData fetches at
 * most once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Interfaces;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
    [Persistible]
    public class TopologyReportData : Data.Entity, ITopologyReportData
    {
        /// <summary>
        /// Set after the first catalog fetch and never reset, so later calls to
        /// LoadTopologyReportData leave Catalog as it is, even if it was reassigned in between.
        /// </summary>
        private bool IsLoaded;
        public XElement Catalog { get; set; }

        public void LoadTopologyReportData()
        {
            if (!IsLoaded)
            {
                this.Catalog = DomainRoot.GetCatalog(null);
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Returns the record the controller builds through IReportable, or null when no
        /// TopologyRootEntity has this id in the given database. An entity that does not implement
        /// IReportable makes the cast throw InvalidCastException.
        /// </summary>
        public TopologyEntityRecord GetController(long id, string database)
        {
            TopologyEntityRecord controllerRecord = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                var controller = SvcExecutionContext.Current.DataProvider.Open<TopologyRootEntity>(id);
                if (controller != null)
                {
                    controllerRecord = ((IReportable)controller).GetTopologyEntityRecord();
                }
        });

            return controllerRecord;
        }


        /// <summary>
        /// Returns whatever the controller's GetParticipantReport gives back, or string.Empty when
        /// the entity is not found. Exceptions from the scope or the delegate, AbortException
        /// included, reach the caller.
        /// </summary>
        public string GetControllerReport(long id, string database)
        {
            string reportPath = string.Empty;
            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
                {
                    var controller = SvcExecutionContext.Current.DataProvider.Open<TopologyRootEntity>(id);
                    if (controller != null)
                    {
                        reportPath = ((IReportable)controller).GetParticipantReport();
                    }
                });
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return reportPath;
        }

        /// <summary>
        /// Builds the station record field by field rather than through IReportable. Returns null
        /// when no StationNode has this id.
        /// </summary>
        public StationNodeRecord GetStationNode(long id, string database)
        {
            StationNodeRecord stationRecord = null;
            StationNode stationNode = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                stationNode = SvcExecutionContext.Current.DataProvider.Open<StationNode>(id);

                if (stationNode != null)
                {
                    stationRecord = new StationNodeRecord();
                    stationRecord.StationNodeName = stationNode.Identifier;

                    stationRecord.Equipments = new List<EquipmentRecord>();
                    // Equipments are flattened: hardware whose runtime type is exactly
                    // ComputerHardware is replaced by its ServiceHandler resources, and any other
                    // equipment is listed as itself. For example, one ComputerHardware holding two
                    // ServiceHandlers plus one other device gives three records, while a
                    // ComputerHardware with no ServiceHandler gives none.
                    foreach (var equipment in stationNode.Equipments)
                    {
                        // GetType().Equals matches only the exact type, so a subclass of
                        // ComputerHardware takes the else branch as ordinary equipment.
                        if(equipment.GetType().Equals(typeof(ComputerHardware)))
                        {
                            foreach (var serviceHandler in equipment.PhysicalResources.OfType<ServiceHandler>())
                            {
                                stationRecord.Equipments.Add(GetEquipmentRecord(serviceHandler));
                            }
                        }
                        else
                        {
                            stationRecord.Equipments.Add(GetEquipmentRecord(equipment));
                        }
                    }

                    // The station Identifier is written twice, as StationNodeName and as
                    // Properties.Identifier.
                    stationRecord.Properties = new StationNodeProperties();
                    stationRecord.Properties.Identifier = stationNode.Identifier;
                    stationRecord.Properties.Description = stationNode.Description;
                    stationRecord.Properties.Area = stationNode.Area;
                    stationRecord.Properties.ComputerName = stationNode.ComputerName;
                }
            });

            return stationRecord;
        }

        /// <summary>
        /// Computed the same way as GetController: the same entity type is opened by id and the
        /// same IReportable record is returned.
        /// </summary>
        public TopologyEntityRecord GetPRMDevice(long id, string database)
        {
            TopologyEntityRecord prm = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                var controller = SvcExecutionContext.Current.DataProvider.Open<TopologyRootEntity>(id);

                if (controller != null)
                {
                    prm = ((IReportable)controller).GetTopologyEntityRecord();
                }
            });

            return prm;
        }

        /// <summary>
        /// Starts from the entity's own IReportable record. It then overwrites IPAddress and
        /// SubnetMask from the first communication resource of the first equipment, but only when
        /// that resource's socket is an EthernetSocket. Otherwise the addresses stay as the record
        /// supplied them.
        /// </summary>
        public TopologyEntityRecord GetSTBIsland(long id, string database)
        {
            TopologyEntityRecord stbIslandRecord = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                var controller = SvcExecutionContext.Current.DataProvider.Open<TopologyRootEntity>(id);

                if (controller != null)
                {
                    stbIslandRecord = ((IReportable)controller).GetTopologyEntityRecord();
                    var equipment = controller.Equipments.FirstOrDefault();
                    if (equipment != null && equipment.AllCommunicationResources != null && equipment.AllCommunicationResources.Any())
                    {
                        var socket = equipment.AllCommunicationResources.First().CommunicationSocket as EthernetSocket;
                        if(socket != null)
                        {
                            stbIslandRecord.Properties.IPAddress = socket.Address;
                            stbIslandRecord.Properties.SubnetMask = socket.SubnetMask;
                        }
                    }
                }
            });

            return stbIslandRecord;
        }

        /// <summary>
        /// Same flow as GetControllerReport: the participant report of the opened
        /// TopologyRootEntity, or string.Empty when it is not found.
        /// </summary>
        public string GetSTBIslandReport(long id, string database)
        {
            string reportPath = string.Empty;
            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
                {
                    var controller = SvcExecutionContext.Current.DataProvider.Open<TopologyRootEntity>(id);
                    if (controller != null)
                    {
                        reportPath = ((IReportable)controller).GetParticipantReport();
                    }
                });
            }
            catch (AbortException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return reportPath;
        }

        /// <summary>
        /// Returns null when no LogicalEthernetNetwork has this id. Template, Version and State are
        /// filled only when the network has a ReferenceInstance; otherwise they keep the record's
        /// defaults.
        /// </summary>
        public EthernetNetworkRecord GetEthernetNetwork(long id, string database)
        {
            EthernetNetworkRecord ethernetNetworkRecord = null;
            LogicalEthernetNetwork ethernetNetwork = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                ethernetNetwork = SvcExecutionContext.Current.DataProvider.Open<LogicalEthernetNetwork>(id);

                if (ethernetNetwork != null)
                {
                    ethernetNetworkRecord = new EthernetNetworkRecord();
                    ethernetNetworkRecord.Instance = ethernetNetwork.Identifier;
                    ethernetNetworkRecord.Description = ethernetNetwork.Description;
                    ethernetNetworkRecord.Area = ethernetNetwork.Area;
                    if(ethernetNetwork.ReferenceInstance != null)
                    {
                        ethernetNetworkRecord.Template = ethernetNetwork.ReferenceInstance.Template.Identifier;
                        ethernetNetworkRecord.Version = Convert.ToString(ethernetNetwork.ReferenceInstance.Template.Version);
                        // State is the literal "Valid" or "Invalid" taken from
                        // ReferenceInstance.IsValid, the same mapping the other builders in this
                        // class use when they set State.
                        ethernetNetworkRecord.State = ethernetNetwork.ReferenceInstance.IsValid ? "Valid" : "Invalid";
                    }

                    // Created before the link check, so the list is never null: a network with no
                    // reference instance or no links gets an empty list. Each interface link adds
                    // one entry naming the link, its destination instance and its source
                    // interface.
                    ethernetNetworkRecord.PhysicalConnections = new List<PhysicalConnectionsRecord>();
                    if (ethernetNetwork.ReferenceInstance != null && ethernetNetwork.ReferenceInstance.InterfaceLinks != null && ethernetNetwork.ReferenceInstance.InterfaceLinks.Any())
                    {
                        foreach(var interfaceLink in ethernetNetwork.ReferenceInstance.InterfaceLinks)
                        {
                            PhysicalConnectionsRecord physicalConnectionRecord = new PhysicalConnectionsRecord();
                            physicalConnectionRecord.PhysicalInterfaceLink = interfaceLink.Identifier;
                            physicalConnectionRecord.DestinationInstance = interfaceLink.DestinationInstance.Identifier;
                            physicalConnectionRecord.Interface = interfaceLink.SourceInterface.Identifier;
                            ethernetNetworkRecord.PhysicalConnections.Add(physicalConnectionRecord);
                        }
                    }
                }
            });

            return ethernetNetworkRecord;
        }

	    /// <summary>
	    /// Returns null when the DeviceIoRootEntity is missing or has no equipment. Only the first
	    /// equipment is read. The record takes Identifier from the root entity and every other
	    /// field from that equipment, with IP data from its first Ethernet socket when one exists.
	    /// </summary>
	    public DeviceIORecord GetDeviceIO(long id, string database)
        {
            DeviceIORecord deviceIORecord = null;
            DeviceIoRootEntity deviceIO = null;

            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(delegate
            {
                deviceIO = SvcExecutionContext.Current.DataProvider.Open<DeviceIoRootEntity>(id);

                if (deviceIO != null)
                {
                    var equipment = deviceIO.Equipments.FirstOrDefault();
                    if(equipment != null)
                    {
                        deviceIORecord = new DeviceIORecord();
                        deviceIORecord.Identifier = deviceIO.Identifier;
                        deviceIORecord.Description = equipment.Description;
                        deviceIORecord.Instance = equipment.Identifier;
                        if(equipment.ReferenceInstance != null)
                        {
                            deviceIORecord.Template = equipment.ReferenceInstance.Template.Identifier;
                            deviceIORecord.Version = Convert.ToString(equipment.ReferenceInstance.Template.Version);
                            deviceIORecord.State = equipment.ReferenceInstance.IsValid ? "Valid" : "Invalid";
                        }

                        deviceIORecord.Properties = new DeviceIOProperties();
                        deviceIORecord.Properties.Name = equipment.Identifier;
                        deviceIORecord.Properties.Description = equipment.Description;
                        deviceIORecord.Properties.Area = equipment.Area;

                        if(equipment.AllEthernetSockets != null && equipment.AllEthernetSockets.Any())
                        {
                            var socket = equipment.AllEthernetSockets.First();
                            if(socket != null)
                            {
                                deviceIORecord.Properties.IPAddress = socket.Address;
                                deviceIORecord.Properties.SubnetMask = socket.SubnetMask;
                            }
                        }
                    }
                }
            });

            return deviceIORecord;
        }

        /// <summary>
        /// Maps one resource to an EquipmentRecord. ServiceHandler is checked first, so a resource
        /// that is both is read as a ServiceHandler. A resource that is neither still yields a
        /// record, with no fields set, so the result is never null.
        /// </summary>
        private EquipmentRecord GetEquipmentRecord(BaseEntity resource)
        {
            ServiceHandler serviceHandler = resource as ServiceHandler;
            Equipment equipment = null;

            if (serviceHandler == null)
                equipment = resource as Equipment;

            var equipmentRecord = new EquipmentRecord();

            if (serviceHandler != null)
            {
                equipmentRecord.Instance = serviceHandler.Identifier;
                equipmentRecord.Description = serviceHandler.Description;
                if(serviceHandler.ReferenceInstance != null)
                {
                    equipmentRecord.Template = serviceHandler.ReferenceInstance.Template.Identifier;
                    equipmentRecord.Version = Convert.ToString(serviceHandler.ReferenceInstance.Template.Version);
                    equipmentRecord.State = serviceHandler.ReferenceInstance.IsValid ? "Valid" : "Invalid";
                }
            }
            else if (serviceHandler == null && equipment != null)
            {
                equipmentRecord.Instance = equipment.Identifier;
                equipmentRecord.Description = equipment.Description;
                if (equipment.ReferenceInstance != null)
                {
                    equipmentRecord.Template = equipment.ReferenceInstance.Template.Identifier;
                    equipmentRecord.Version = Convert.ToString(equipment.ReferenceInstance.Template.Version);
                    equipmentRecord.State = equipment.ReferenceInstance.IsValid ? "Valid" : "Invalid";
                }
            }
            return equipmentRecord;
        }
    }
}
