/*
 * Keeps executable mappings and build status in step with changes to topology, project and folder
 * entities. Each public handler carries the Subscribe attribute and receives the changed entity
 * with its change information or message. Deletions of handlers, services, devices, resources,
 * connection points and interfaces remove the service, hardware and communication mappings that
 * point at them. Other changes lock the affected executables with LockForModification and mark
 * them out of date. The private helpers share one pattern: query the data provider of
 * SvcExecutionContext.Current, then lock, delete or update what matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Events;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology.Events;
using Topology = JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// This class contains the Domain event handlers for ProcessExpert.Executable
    /// Domain Event handlers should follow the following conventions for better maintainability:
    /// 1. Use a prefix of On for handlers specific to a single domain event  : ie: OnResourceDeleted
    /// 2. Use a prefix of Notify for handlers of multiple domain events related to a domain event publisher : ie: NotifyFacilitiesChanged
    /// 3. Use JaldeMex.ProcessExpert.FoundationEssentials.Messaging.Subscribe attribute for registration
    /// </summary>
    static internal class DomainEventHandler
    {
        #region Domain Event Handlers for ProcessExpert.Topology Domain Events

        /// <summary>
        /// Handler for Delete of a ServiceHandler
        /// </summary>
        /// <param name="serviceHandler">Service Handler being deleted</param>
        /// <param name="changeInfo">Change Notification</param>
        [Subscribe]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain Event")]
        public static void OnServiceHandlerDeleted(ServiceHandler serviceHandler, EntityChange changeInfo)
        {
            // Only a delete matters here, so an add or modify of a service handler leaves its
            // mappings alone.
            if (changeInfo.State == EntityState.Deleted)
            {
                // ToList takes the full set of matches before any mapping is removed, so the loop
                // walks a fixed list while DeleteServiceMapping changes the stored data.
                var serviceMappings = SvcExecutionContext.Current.DataProvider.Where<ServiceMapping>("ServiceHandler = ?", serviceHandler).ToList();
                foreach (var serviceMapping in serviceMappings)
                {
                    // The mapping is removed through its owning executable rather than through a
                    // deletor. The false argument is passed as it stands.
                    serviceMapping.Parent.DeleteServiceMapping(serviceMapping, false);
                    // The engine usage is unregistered once per removed mapping. A handler with
                    // three mappings therefore drops three "Service Mapping" usages from its
                    // engine.
                    if (serviceHandler.Parent != null) // indicates that we are in the middle of a copy (so that all entities are part of one transaction)
                    {
                        var engine = serviceHandler.Engine;
                        if (engine != null)
                        {
                            // If the engine itself is being deleted, OnServiceDeleted already
                            // handles the mappings, so no usage is removed here.
                            if (((TopologyRootEntity)engine).CommitState != EntityState.Deleted) // not deleting engine, because then we will also have mapping deleted in the OnServiceDeleted handler
                            {
                                ((TopologyRootEntity)engine).UnregisterUsage("Service Mapping"); // Remove handler from engine
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for Delete of a SCE Service
        /// </summary>
        /// <param name="service">SCE Service being deleted</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        [Subscribe]
        public static void OnServiceDeleted(PeService service, EntityChange changeInfo)
        {
            // Only deletes are handled. Each mapping that names the service is removed through its
            // own deletor.
            if (changeInfo.State == EntityState.Deleted)
            {
                // The list is built before the loop so deletes do not run against a live query.
                var serviceMappings = SvcExecutionContext.Current.DataProvider.Where<ServiceMapping>("PeService = ?", service).ToList();
                foreach (var serviceMapping in serviceMappings)
                {
                    serviceMapping.GetDeletor().Delete(serviceMapping);
                }
            }
        }

        /// <summary>
        /// Handler for the hardware instance changed
        /// </summary>
        /// <param name="device">The device which raised change</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        [Subscribe]
        public static void OnHardwareInstanceChanged(Topology.Device device, EntityChange changeInfo)
        {
            // On delete, executables are locked before any mapping is removed. Each Lock helper
            // scans the same full list of executables taken once just above.
            if (changeInfo.State == EntityState.Deleted)
            {
                // lock all mapped executables
                var executables = SvcExecutionContext.Current.DataProvider.All<Executable>().ToList();
                // This covers executables with a service mapping on the engine that is the
                // device's root entity.
                LockServiceMappedExecutables(device, executables);
                // This covers executables whose communication mapping uses any physical resource
                // of the device as its server. The returned list is ignored here.
                LockCommunicationMappedExecutables(device, executables);
                // This covers executables with a hardware mapping directly on this device.
                LockHardwareMappedExecutables(device, executables);

                // delete mappings
                var hardwareMappings = SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>("Device = ?", device).ToList();
                // Hardware mappings are deleted only after every affected executable has been
                // locked.
                foreach (var hardwareMapping in hardwareMappings)
                {
                    hardwareMapping.GetDeletor().Delete(hardwareMapping);
                }
            }

            // A deleted device that is not an INuaModuleSupport stops here. A deleted device that
            // is one also stops at the next check, because its state is Deleted, not Modified.
            if (!(device is INuaModuleSupport))
            {
                return;
            }
            if (changeInfo.State != EntityState.Modified)
            {
                return;
            }
            // The rest only runs for a modify that includes a change to the TcpListeningPort
            // property. Any other property change returns early.
            if (!changeInfo.PropertyChanges.OfType<PropertyChange>().Any(x => x.Name == "TcpListeningPort"))
            {
                return;
            }
            // Only supervision executables are considered. The typed list is passed as
            // IEnumerable<Executable>, so the helper locks and returns just those.
            var allSupervisionExecutables = SvcExecutionContext.Current.DataProvider.All<SupervisionExecutable>().ToList();
            // An executable mapped to two resources of the device appears twice in this list. It
            // is locked twice and marked out of date twice.
            var supervisionCommunicationMappedExecutables = LockCommunicationMappedExecutables(device, allSupervisionExecutables);
            if (!supervisionCommunicationMappedExecutables.Any())
            {
                return;
            }
            foreach (var executable in supervisionCommunicationMappedExecutables)
            {
                // Each supervision executable that talks to this device is flagged OutOfDate so it
                // is rebuilt with the new listening port.
                executable.SetBuiltState(BuiltState.OutOfDate, true);
            }
        }

        /// <summary>
        /// Handler for the client changed
        /// </summary>
        /// <param name="clientResource">Client being deleted</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        [Subscribe]
        public static void OnClientResourceDeleted(ClientResource clientResource, EntityChange changeInfo)
        {
            // Only deletes are handled. Every communication mapping whose client is this resource
            // is removed.
            if (changeInfo.State == EntityState.Deleted)
            {
                var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", clientResource).ToList();
                foreach (var communicationMapping in communicationMappings)
                {
                    communicationMapping.GetDeletor().Delete(communicationMapping);
                }
            }
        }

        /// <summary>
        /// Handler for the server changed
        /// </summary>
        /// <param name="serverResource">Server being deleted</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        [Subscribe]
        public static void OnServerResourceDeleted(ServerResource serverResource, EntityChange changeInfo)
        {
            // On delete, primary mappings that use this server are removed first. Then the
            // mappings that use it as a secondary server are handled.
            if (changeInfo.State == EntityState.Deleted)
            {
                var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Server = ?", serverResource).ToList();
                foreach (var communicationMapping in communicationMappings)
                {
                    communicationMapping.GetDeletor().Delete(communicationMapping);
                }

                // A server can also act as a backup (secondary) server on IoDevice mappings. Those
                // mappings are rewritten rather than deleted.
                DeleteSecondaryCommunicationMapping(serverResource);
            }
        }

        /// <summary>
        /// Handler for the device server changed
        /// </summary>
        /// <param name="serverResource">Server being deleted</param>
        /// <param name="eventInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        [Subscribe]
        public static void OnIoDeviceServerChanged(IoDeviceServer serverResource,
                                                   IoDeviceServerChangedEvent eventInfo)
        {
            // Every IoDevice communication mapping on this server is checked. Only those still
            // holding the old unit id are retargeted.
            var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<IoDeviceCommunicationMapping>("Server = ?", serverResource);
            foreach (var communicationMapping in communicationMappings)
            {
                // A mapping whose UnitId differs from OldUnitId was not bound to the previous
                // value, so it is skipped. Example: with OldUnitId 5, a mapping with UnitId 7
                // stays as it is.
                if (communicationMapping.UnitId != eventInfo.OldUnitId)
                {
                    continue;
                }
                var exe = communicationMapping.Parent;
                // The owning executable is locked before the mapping's UnitId is changed.
                exe.LockForModification(exe.Identifier);
                // The new unit id is read from the server itself, not from the event.
                communicationMapping.UnitId = serverResource.UnitId;
                // The executable is marked out of date so it is rebuilt with the new unit id.
                exe.SetBuiltState(BuiltState.OutOfDate, true);
            }
        }

        /// <summary>
        /// Handler for connection point changed. Used primarily to handle cases when the communication mapping is out of sync
        /// because of Hardware replacement
        /// </summary>
        /// <param name="connectionPoint">The connection point under consideration</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain Event")]
        [Subscribe]
        public static void OnConnectionPointChanged(LogicalConnectionPoint connectionPoint, EntityChange changeInfo)
        {
            // The device is the parent of the connection point's socket, so the locks below cover
            // every executable mapped to that device.
            var device = ((Topology.CommunicationSocket)connectionPoint.CommunicationSocket).Parent;
            var allExecutables = SvcExecutionContext.Current.DataProvider.All<Executable>();
            // Locking runs for every change state, not only for deletes. Executables are locked
            // even when nothing is removed.
            LockCommunicationMappedExecutables(device, allExecutables);
            LockHardwareMappedExecutables(device, allExecutables);

            // Only a deleted connection point removes mappings. Client mappings, server mappings
            // and then hardware mappings are handled in that order.
            if (changeInfo.State == EntityState.Deleted)
            {
                // Mappings that use the device's Modbus TCP clients are deleted. The list is taken
                // before each delete loop starts.
                foreach (var mbTcpClient in device.PhysicalResources.OfType<MbTcpClient>())
                {
                    var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", mbTcpClient).ToList();
                    foreach (var communicationMapping in communicationMappings)
                    {
                        communicationMapping.GetDeletor().Delete(communicationMapping);
                    }
                }

                // Server resources go through DeleteCommunicationMapping so that their
                // secondary-server mappings are also rewritten.
                foreach (var mbTcpServer in device.PhysicalResources.OfType<MbTcpServer>())
                {
                    DeleteCommunicationMapping(mbTcpServer);
                }

                foreach (var resource in device.PhysicalResources.OfType<IoDeviceServer>())
                {
                    DeleteCommunicationMapping(resource);
                }
                // For an engine-rooted device the work moves to HandleMappingsOfRelatedEntities,
                // which looks at every device on the same network. Otherwise only this device's
                // own hardware mappings are deleted.
                if (device.RootEntity is IEngine)
                {
                    HandleMappingsOfRelatedEntities(changeInfo, device.RootEntity);
                }
                else
                {
                    var hardwareMappings = SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>("Device = ?", device).ToList();
                    foreach (var hardwareMapping in hardwareMappings)
                    {
                        hardwareMapping.GetDeletor().Delete(hardwareMapping);
                    }
                }
            }
        }

        /// <summary>
        /// Given a deleted connection point, walks every device on the point's network, which
        /// includes the point's own device. It handles controller engines and StationNode engines
        /// in different ways, and any other root entity does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Invoked from domain Event")]
        private static void HandleMappingsOfRelatedEntities(EntityChange changeInfo, TopologyRootEntity rootEntity)
        {
            // The change entity is cast to LogicalConnectionPoint. The devices are found through
            // each network connection point's socket parent.
            var devices = ((LogicalConnectionPoint)changeInfo.Entity).Network.ConnectionPoints.Select(point => ((Topology.CommunicationSocket)point.CommunicationSocket).Parent);
            foreach (var device in devices)
            {
                // For a controller engine, hardware mappings on an IO device are deleted only when
                // the owning executable has a service mapping on this same engine. Mappings owned
                // by executables on other engines stay.
                if (rootEntity is Topology.ControllerBase && device is Topology.BaseDeviceIo)
                {
                    var hardwareMappings = SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>("Device = ?", device);
                    foreach (var hardwareMapping in hardwareMappings)
                    {
                        if (hardwareMapping.Parent.ServiceMappings.Any(m => m.Engine.Key == rootEntity.Key))
                        {
                            hardwareMapping.GetDeletor().Delete(hardwareMapping);
                        }
                    }
                    // After the controller case, the StationNode handling below is skipped for
                    // this device.
                    continue;
                }
                // Devices reached under any other root type are left alone.
                if (!(rootEntity is StationNode))
                {
                    continue;
                }
                var resources = device.PhysicalResources.OfType<IoDeviceServer>();
                foreach (var resource in resources)
                {
                    // For each IoDeviceServer, the executables that own a communication mapping to
                    // it are found. Each is then asked to fix its own mappings for this root
                    // entity and resource.
                    var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Server = ?", resource).Select(communicationMapping => communicationMapping.Parent);
                    foreach (var io in communicationMappings)
                    {
                        io.HandleCommunicationMappingsOfRelatedEntities(rootEntity, resource);
                    }
                }
            }
        }

        /// <summary>
        /// Locks every executable with at least one service mapping whose engine key equals the key
        /// of the device's root entity.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Invoked from domain Event")]
        private static void LockServiceMappedExecutables(Topology.Device device, IEnumerable<Executable> executables)
        {
            // The filter is lazy, so it is evaluated inside the foreach below.
            var affectedExecutables = executables.Where(
                exe => exe.ServiceMappings.Any(
                    mapping => mapping.Engine.Key == device.RootEntity.Key));

            foreach (var executable in affectedExecutables)
            {
                executable.LockForModification(executable.Identifier);
            }
        }

        /// <summary>
        /// Locks every executable that has a communication mapping whose server key matches the key
        /// of any physical resource of the device. It also returns the locked executables.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Invoked from domain Event")]
        private static IList<Executable> LockCommunicationMappedExecutables(Topology.Device device, IEnumerable<Executable> executables)
        {
            // The list gets one entry per matching resource, so an executable mapped to two
            // resources of the device is added, and locked, twice.
            var communicationMappedExecutables = new List<Executable>();
            foreach (var resource in device.PhysicalResources)
            {
                var affectedExecutables = executables.Where(
                    exe => exe.CommunicationMappings.Any(
                        mapping => mapping.Server.Key == resource.Key));

                foreach (var executable in affectedExecutables)
                {
                    executable.LockForModification(executable.Identifier);
                    communicationMappedExecutables.Add(executable);
                }
            }
            // The result holds only the executables from the input sequence, so a caller passing
            // supervision executables gets back only those.
            return communicationMappedExecutables;
        }

        /// <summary>
        /// Locks every executable with a hardware mapping whose device key equals this device's
        /// key.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Invoked from domain Event")]
        private static void LockHardwareMappedExecutables(Topology.Device device, IEnumerable<Executable> executables)
        {
            var affectedExecutables = executables.Where(
                exe => exe.HardwareMappings.Any(
                    mapping => mapping.Device.Key == device.Key));

            foreach (var executable in affectedExecutables)
            {
                executable.LockForModification(executable.Identifier);
            }
        }

        /// <summary>
        /// Removes all primary communication mappings on the server, then rewrites the IoDevice
        /// mappings that use it as a secondary server. OnServerResourceDeleted follows the same
        /// order.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Invoked from domain Event")]
        private static void DeleteCommunicationMapping(ServerResource serverResource)
        {
            // The list is taken before deleting so each delete runs over a fixed snapshot.
            var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Server = ?", serverResource).ToList();
            foreach (var communicationMapping in communicationMappings)
            {
                communicationMapping.GetDeletor().Delete(communicationMapping);
            }

            DeleteSecondaryCommunicationMapping(serverResource);
        }

        /// <summary>
        /// For each IoDevice mapping that names this server as secondary, releases the usages held
        /// on its behalf and asks the owning executable to update its communication mappings
        /// without the backup.
        /// </summary>
        private static void DeleteSecondaryCommunicationMapping(ServerResource serverResource)
        {
            var secondaryCommunicationMappings = SvcExecutionContext.Current.DataProvider.Where<IoDeviceCommunicationMapping>("SecondaryServer = ?", serverResource);
            if (secondaryCommunicationMappings == null)
            {
                return;
            }

            foreach (var iodeviceCommunicationMapping in secondaryCommunicationMappings)
            {
                ((Data.Entity)iodeviceCommunicationMapping.SecondaryServer).UnregisterUsage(iodeviceCommunicationMapping.Parent); // unregister secondary equipment which this service handler backup controls
                // The secondary service handler is read after the server usage is released. It is
                // then released too, if present.
                var handler = iodeviceCommunicationMapping.TargetSecondaryServiceHandler;
                // the handler could only be null if the service handler has been deleted first, e.g., selecting to delete a 
                // controller containing a service handler and this server.
                if (handler != null)
                {
                    handler.UnregisterUsage(iodeviceCommunicationMapping.Parent); // unregister secondary equipment which this service handler backup controls
                }
                // The new mapping info copies only client, server and unit id and sets no
                // secondary fields. UpdateCommunicationMapping receives a one-item list for this
                // mapping.
                var mappingInfos = new List<Topology.Transient.CommunicationMappingInfo>();
                mappingInfos.Add(new Topology.Transient.IoDeviceCommunicationMappingInfo
                {
                    Client = iodeviceCommunicationMapping.Client,
                    Server = iodeviceCommunicationMapping.Server,
                    UnitId = iodeviceCommunicationMapping.UnitId
                });

                iodeviceCommunicationMapping.Parent.UpdateCommunicationMapping(mappingInfos); // delete secondary IODeviceCommunicationMapping
            }
        }

        #endregion

        /// <summary>
        /// Handler for the delete of hardware interface
        /// </summary>
        /// <param name="interface">the interface changed</param>
        /// <param name="changeInfo">Change Notification</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain Event")]
        [Subscribe]
        public static void OnHardwareInterfaceDisabled(InstanceInterface @interface, EntityChange changeInfo)
        {
            // The handler continues only for a mapping-type interface on a TopologyInstance, and
            // only when the interface is deleted or modified to disabled. Example: a modify with
            // IsEnabled false continues; a modify with IsEnabled true returns, as does any add.
            if (!(@interface.Instance is TopologyInstance) ||
                @interface.InterfaceType != Core.Enums.InterfaceType.Mapping ||
                changeInfo.State == EntityState.Added ||
                (changeInfo.State != EntityState.Deleted && @interface.IsEnabled))
            {
                return;
            }

            // Every hardware mapping bound to this interface is deleted through its own deletor.
            var hardwareMappings = SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>("MappingInterface = ?", @interface);
            foreach (var hardwareMapping in hardwareMappings)
            {
                hardwareMapping.GetDeletor().Delete(hardwareMapping);
            }
        }

        #region Domain Event Handlers for ProcessExpert.Project Domain Events

        /// <summary>
        /// Handler for Project Modified event
        /// </summary>
        /// <param name="project">The project under consideration</param>
        /// <param name="changeInfo">Change information</param>
        [Subscribe]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain Event")]
        public static void OnProjectModified(Project.Project project, EntityChange changeInfo)
        {
            // Adding or deleting a project triggers nothing. Only a modify of LastGenerated or
            // LastRefined marks the executables out of date.
            if ((changeInfo.State == EntityState.Added) ||
                (changeInfo.State == EntityState.Deleted))
            {
                return;
            }

            if (changeInfo.State == EntityState.Modified)
            {
                if (changeInfo.PropertyChanges.OfType<PropertyChange>()
                    .FirstOrDefault(prop => ((prop.Name == "LastGenerated") || (prop.Name == "LastRefined"))) != null)
                {
                    // Only the first executable group whose target project has this project's key
                    // is used. All of its executables are flagged OutOfDate.
                    foreach (Executable executable in
                        SvcExecutionContext.Current.DataProvider.All<ExecutableGroup>().Where(p => p.TargetProject.Key == project.Key).FirstOrDefault().Executables)
                    {
                        executable.SetBuiltState(BuiltState.OutOfDate);
                    }
                }
            }
        }


        #endregion

        #region Domain Event Handlers for ProcessExpert.Topology Domain Events

        /// <summary>
        /// Handler for Ip Address modified
        /// </summary>
        /// <param name="ethernetSocket">The Etherent socket which raised change</param>
        /// <param name="changeInfo">Change Notification</param>
        [Subscribe]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "updateParameter not required but added becaue of structure of event subscriber")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain Event")]
        public static void OnIpAddressModified(EthernetSocket ethernetSocket, EntityChange changeInfo)
        {
            // Only a modify that changes the socket's Address property does any work. Adds and
            // deletes are ignored.
            if (changeInfo.State != EntityState.Deleted)
            {
                if (changeInfo.State == EntityState.Modified)
                {
                    // The property name is taken from a lambda over Address, so the match follows
                    // the property if it is renamed in code.
                    if (changeInfo.PropertyChanges.OfType<PropertyChange>().Any(prop => prop.Name == Core.Utils.GetPropertyName(() => ethernetSocket.Address)))
                    {
                        // First, the mappings on every Modbus TCP server of the socket's root
                        // entity are collected. The root is used as an EthernetBaseEntity.
                        var communicationMappings = ((ethernetSocket.Parent).RootEntity as EthernetBaseEntity).CommunicationResources.OfType<MbTcpServer>()
                            .Select(resource => SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Server = ?", resource).ToList())
                            .SelectMany(mappings => mappings).ToList();

                        // The IoDevice servers come from the socket's direct parent, not from the
                        // root entity as above.
                        var ioDeviceServers = ethernetSocket.Parent.AllCommunicationResources.OfType<IoDeviceServer>();

                        // The mappings from both sources are merged into one list. An executable
                        // with several mappings is locked and marked once per mapping.
                        communicationMappings.AddRange(ioDeviceServers.Select(resource => SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Server = ?", resource).ToList())
                            .SelectMany(mappings => mappings));

                        // mark executables as built out of sync
                        foreach (var cm in communicationMappings)
                        {
                            // Each mapping's executable is locked before its built state changes.
                            Executable parent = cm.Parent;
                            parent.LockForModification(parent.Identifier);
                            cm.Parent.SetBuiltState(BuiltState.OutOfDate, true);
                        }

                        // The module change message is published after the loop, even when no
                        // mappings were found. It carries just the key of the socket's parent.
                        SvcExecutionContext.Current.ServiceHub.MessageBus.Publish
                            (ethernetSocket.Parent, new EngineModuleChangesData()
                    {
                        ModifiedModules = new List<long>() { ethernetSocket.Parent.Key }
                    });
                    }
                }
            }
        }


        /// <summary>
        /// Handler to handle Ipaddress modification for the given Ethernet socket.
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="changeInfo"></param>
        [Subscribe]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Domain Event")]
        public static void ModifyIpAddress(EthernetSocket socket, EntityChange changeInfo)
        {
            // Runs for the same socket changes as OnIpAddressModified but handles service
            // mappings. Only a modify that includes an Address change does any work.
            if (changeInfo.State != EntityState.Modified)
            {
                return;
            }

            var propertyChange = changeInfo.PropertyChanges.OfType<PropertyChange>().FirstOrDefault(
                        propertyName =>
                        propertyName.Name == Core.Utils.GetPropertyName(() => socket.Address));

            if (propertyChange == null)
            {
                return;
            }

            // The socket's root entity is taken as an IEngine. Every executable with a service
            // mapping on that engine is marked out of date.
            var engine = socket.Parent.RootEntity as IEngine;
            var serviceMappings = SvcExecutionContext.Current.DataProvider.Where<ServiceMapping>("Engine = ?", engine).ToList();
            foreach (var serviceMapping in serviceMappings)
            {
                // This uses the one-argument SetBuiltState overload, not the two-argument form
                // used by the communication handlers. The executable is not locked first.
                serviceMapping.Parent.SetBuiltState(BuiltState.OutOfDate);
            }
        }

        /// <summary>
        /// Handler for Project status change event
        /// </summary>
        /// <param name="project">The project under consideration</param>
        /// <param name="statusChange">Change information</param>
        [Subscribe(Source = typeof(JaldeMex.ProcessExpert.Project.Project), Message = typeof(JaldeMex.ProcessExpert.Core.Events.StatusChangeMessage))]
        public static void UpdateValidityStatus(Project.Project project, StatusChangeMessage statusChange)
        {
            // The first executable group targeting the project receives the status. A missing
            // group, or a group with no executables, leaves everything as it is.
            var executableGroup = SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?", project);
            if (executableGroup != null && executableGroup.Executables.Any())
            {
                executableGroup.SetValidityStatus(statusChange.ValidityStatus);
            }
        }

        #endregion

        /// <summary>
        /// When a folder identifier changes, marks as out of date the executables whose project
        /// containers map the folder. It only looks at executables with BuiltState OutOfDate and
        /// ProgressState "Built".
        /// </summary>
        [Subscribe(Source = typeof(Folder), Message = typeof(NotifyFolderIdentifierChanged))]
        public static void UpdateExecutableProgressState(Folder folder, NotifyFolderIdentifierChanged folderIdentifierChanged)
        {
            List<Executable> executables = SvcExecutionContext.Current.DataProvider.All<Executable>().ToList();
            // Caches per project key whether the folder is mapped, so
            // IsFolderMappedToProjectContainers runs once per project. The first checked
            // executable of a project decides the outcome for all later ones in it.
            Dictionary<long, bool> isFolderAssociatedWithDictionary = new Dictionary<long, bool>();
            foreach (var executable in executables)
            {
                if (executable.BuiltState == BuiltState.OutOfDate)
                {
                    // ProgressState is a string, so it is compared with the enum value's name.
                    if (executable.ProgressState.Equals(ExecutableProgressState.Built.ToString()))
                    {
                        var projectKey = executable.Parent.TargetProject.Key;
                        // With a cached value, a true result marks the executable and a false
                        // result skips it without checking again.
                        if (isFolderAssociatedWithDictionary.ContainsKey(projectKey))
                        {
                            if (isFolderAssociatedWithDictionary[projectKey])
                            {
                                SetExecutableOutOfDate(executable);
                            }
                        }
                        else if (executable.IsFolderMappedToProjectContainers(folder.Key))
                        {
                            // The first executable of a project that maps the folder records true
                            // and is marked out of date at once.
                            isFolderAssociatedWithDictionary.Add(projectKey, true);
                            SetExecutableOutOfDate(executable);
                        }
                        else
                        {
                            // A false result is also cached, so later executables of the same
                            // project are skipped.
                            isFolderAssociatedWithDictionary.Add(projectKey, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the executable and then sets its progress state to the OutOfDate name. Its
        /// BuiltState is left unchanged.
        /// </summary>
        private static void SetExecutableOutOfDate(Executable executable)
        {
            executable.LockForModification(executable.Identifier);
            executable.ProgressState = ExecutableProgressState.OutOfDate.ToString();
        }
    }
}
