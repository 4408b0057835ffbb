namespace JaldeMex.ProcessExpert.Vjc.Executable
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using Core;
   using Data;
   using Data.Notification;
   using ProcessExpert.Executable;
   using ProcessExpert.Topology;
   using ProcessExpert.Callenix.Topology;
    using Project;
    using FoundationEssentials.Messaging;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Project.Events;

    /// <summary>
    /// Class which subscribes to the events from PeEssentials and PeCore.
    /// </summary>
    internal static class DomainEventHandler
    {
       /// <summary>
       /// Handle the event when the properties of event source like TagContainer are modified
       /// </summary>
       /// <param name="tagContainer">Tag Container</param>
       /// <param name="changeInfo">Change Information</param>
       [Subscribe]   
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Domain Event")]
        public static void OnTagContainerModified(TagContainer tagContainer, EntityChange changeInfo)
        {
            if (changeInfo.State != EntityState.Modified)
            {
                return;
            }

            // Only these property changes, plus OptimizeModbusValue, make existing communication
            // mappings invalid; any other change leaves the mappings alone.
            var tagContainerModifiedList = new[] { Utils.GetPropertyName(() => tagContainer.Protocol), Utils.GetPropertyName(() => tagContainer.ScanTime), Utils.GetPropertyName(() => tagContainer.OfsExtension) };
            if (changeInfo.PropertyChanges.OfType<PropertyChange>().Any(
                prop => tagContainerModifiedList.Contains(prop.Name) || prop.Name == Utils.GetPropertyName(() => tagContainer.OptimizeModbusValue)))
            {
                // Collect the IoDevice mappings before the deletion loop below, because after
                // deleting them their parents can no longer be reached through a query.
                var ioDeviceCommunicationMappings = tagContainer.IoDevices.Select(
                resource => SvcExecutionContext.Current.DataProvider.Where<IoDeviceCommunicationMapping>(
                    "Client = ?", resource).ToList()).SelectMany(communicationMappings => communicationMappings).ToList();

                foreach (var resource in tagContainer.IoDevices)
                {
                    var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", resource);
                    foreach (var communicationMapping in communicationMappings)
                    {
                        communicationMapping.GetDeletor().Delete(communicationMapping);
                    }
                }

                // Every executable that held a deleted mapping is locked and marked
                // OutOfDate with a full rebuild, so its runtime build no longer refers
                // to the removed mapping.
                foreach (var communicationMapping in ioDeviceCommunicationMappings)
                {
                    var executable = communicationMapping.Parent;
                    executable.LockForModification(executable.Identifier);
                    communicationMapping.Parent.SetBuiltState(BuiltState.OutOfDate, true);
                }
            }
        }

        /// <summary>
        /// deleteing the Service Mapping for scada server
        /// </summary>
        /// <param name="serviceHandler">ScadaService</param>
        /// <param name="changeInfo">change information</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Domain Event")]
        [Subscribe]        
        public static void DeleteServiceHandler(OfsService serviceHandler, EntityChange changeInfo)
        {
            // Mappings are cleaned up only for a deleted handler that still has a parent.
            if (changeInfo.State != EntityState.Deleted || serviceHandler.Parent == null)
            {
                return;
            }

            var serviceMappings = SvcExecutionContext.Current.DataProvider.Where<ServiceMapping>("Engine = ?", serviceHandler.Engine);
            foreach (var serviceMapping in serviceMappings)
            {
                // Only mappings whose service is an IoServer are removed; other service kinds keep
                // their mapping.
                if (!(serviceMapping.PeService is IoServer))
                {
                    continue;
                }

                serviceMapping.Parent.DeleteServiceMapping(serviceMapping, false);
                if (serviceHandler.Parent == null)
                {
                    continue;
                }

                // The usage is unregistered once per removed mapping, and skipped when the engine
                // root is itself being deleted.
                var topologyRootEntity = serviceHandler.Engine as TopologyRootEntity;
                if (topologyRootEntity != null && topologyRootEntity.CommitState != EntityState.Deleted)
                {
                    topologyRootEntity.UnregisterUsage(@"Service Mapping");
                }
            }
        }

       /// <summary>
       /// Delete the communication mapping during an IoDevices deletion
       /// </summary>
       /// <param name="ioDevice">IoDevice resource item</param>
       /// <param name="changeInfo">Change Information</param>
       [Subscribe]
       [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Domain Event")]
        public static void DeleteCommunicationMapping(IoDevice ioDevice, EntityChange changeInfo)
        {
            // Mappings are removed while the device is marked for deletion, while they can still
            // be queried by client.
            if (changeInfo.State != (EntityState)Entity.ObjectStates.MarkedForDeletion)
            {
                return;
            }

            var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", ioDevice);

            foreach (var communicationMapping in communicationMappings)
            {
                communicationMapping.GetDeletor().Delete(communicationMapping);
            }
        }

        /// <summary>
        /// Base on TagContainer modified, it will update UpdateModel of communication mapping
        /// </summary>
        /// <param name="ioDevice">IoDevice</param>
        /// <param name="changeInfo">Change Information</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Domain Event")]
        [Subscribe]
        public static void IoDeviceModification(IoDevice ioDevice, EntityChange changeInfo)
        {
            //// Don't handle events for a new transient object
            if (changeInfo.State == EntityState.Added)
            {
                return;
            }

            var communicationMappings = SvcExecutionContext.Current.DataProvider.Where<CommunicationMapping>("Client = ?", ioDevice);

            // ToList takes a snapshot so that deleting mappings inside the loop does not change
            // the sequence being enumerated.
            foreach (var communicationMapping in communicationMappings.ToList())
            {
                // A modification never deletes mappings; only an Address change makes the owning
                // executable rebuild. Any other non-added state, such as deletion, removes every
                // mapping of the device.
                if (changeInfo.State == EntityState.Modified)
                {
                    var deviceChanged = changeInfo.PropertyChanges.OfType<PropertyChange>()
                        .FirstOrDefault(prop => prop.Name == "Address");

                    if (deviceChanged != null)
                    {
                        communicationMapping.Parent.SetBuiltState(BuiltState.OutOfDate, true);
                    }
                }
                else
                {
                    communicationMapping.GetDeletor().Delete(communicationMapping);
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="IncrementalBuildData"/> message of the <see cref="ExecutableGroup"/> target source. It
        /// given the passed incremental build data to all executables that need to be rebuilt incrementally.
        /// </summary>
        /// <param name="project">The source of the message. It is a <see cref="VjcProject"/> which behaviours as the target to build.</param>
        /// <param name="buildData">The incremental build data that were gathered while the target has been updated.</param>
        [Subscribe(Source = typeof(VjcProject), Message = typeof(IncrementalBuildData))]
        public static void UpdateIncrementalData(VjcProject project, IncrementalBuildData buildData)
        {
            // A project with no executable group has no runtime builds to update.
            var executableGroup = SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?", project);
            if (executableGroup == null)
            {
                return;
            }

            // Only built, mapped executables that are not already set for a full rebuild collect
            // incremental data; the others are rebuilt from scratch anyway.
            foreach (var executable in executableGroup.Executables.OfType<VjcExecutable>().Where(
                e => e.BuiltState != BuiltState.NotBuilt &&
                    !e.Rebuild && e.IsMapped))
            {
                // Except with OrdinalIgnoreCase keeps each file or facet name once, so the same
                // path in different casing is not added twice.
                executable.ModifiedFiles.AddRange(buildData.ModifiedFiles.Except(executable.ModifiedFiles,
                    StringComparer.OrdinalIgnoreCase));

                executable.DeletedFiles.AddRange(buildData.DeletedFiles.Except(executable.DeletedFiles,
                    StringComparer.OrdinalIgnoreCase));

                executable.ModifiedFacets.AddRange(buildData.ModifiedFacets.Except(executable.ModifiedFacets,
                    StringComparer.OrdinalIgnoreCase));

                executable.DeletedFacets.AddRange(buildData.DeletedFacets.Except(executable.DeletedFacets,
                    StringComparer.OrdinalIgnoreCase));

                executable.UpdateModificationInfo(buildData);

                // Data facets are compared with the default equality of their type, unlike the
                // file and facet names above.
                foreach (var dataFacet in buildData.ModifiedDataFacets)
                {
                    if (!executable.ModifiedDataFacets.Contains(dataFacet))
                    {
                        executable.ModifiedDataFacets.Add(dataFacet);
                    }
                }

                // Start from the group-level flag so a request to ignore incremental build
                // conditions forces a full rebuild; it is reset per executable, so a forced
                // rebuild for one executable does not carry over to the next.
                buildData.RebuildRequired = buildData.IsIgnoreIncrementalBuildConditions;
                // More than 30 modified data facets or more than 5 modified pages makes an
                // incremental build not worth it; for example 31 facets, or 6 pages with 0 facets,
                // both set RebuildRequired to true.
                if ((executable.Rebuild ||
                    executable.ModifiedDataFacets.Count > 30) ||
                    executable.ModifiedPageCount > 5)
                {
                    buildData.RebuildRequired = true;
                }

                executable.SetBuiltState(BuiltState.OutOfDate, buildData.RebuildRequired);
            }
        }

        /// <summary>
        /// Handles the <see cref="UpdateUserFilesData"/> message of the <see cref="ExecutableGroup"/> target source. It
        /// given the passed incremental build data to all executables that need to be rebuilt incrementally.
        /// </summary>
        /// <param name="project">The source of the message. It is a <see cref="VjcProject"/> which behaviours as the target to build.</param>
        /// <param name="buildData">The update data that include user files that were added while the target has been updated.</param>
        [Subscribe(Source = typeof(VjcProject), Message = typeof(UpdateUserFilesData))]
        public static void UpdateIncrementalData(VjcProject project, UpdateUserFilesData buildData)
        {
            var executableGroup = SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?", project);
            if (executableGroup == null)
            {
                return;
            }

            // Any executable that has been built gets the new user files, even if it is not
            // mapped.
            foreach (var executable in executableGroup.Executables.OfType<VjcExecutable>().Where(
                e => e.BuiltState != BuiltState.NotBuilt))
            {
                foreach (var file in buildData.UserFiles)
                {
                    executable.Content.AddFile(file, project.Generated.GetFile(file).FullName);
                    // An executable already in OutOfDate is left out of ModifiedFiles
                    // and keeps its state, so the rebuild flag chosen earlier is not overwritten.
                    if (executable.BuiltState != BuiltState.OutOfDate)
                    {
                        executable.ModifiedFiles.Add(file);
                    }                    
                }

                if (executable.BuiltState != BuiltState.OutOfDate)
                {
                    executable.SetBuiltState(BuiltState.OutOfDate, buildData.RebuildRequired);
                }                
            }
        }        

        /// <summary>
        /// Event received when an <see cref="VjcExecutable"/> has been successfully deployed and added to an <see cref="SupervisionService"/>
        /// </summary>
        /// <param name="executable">The <see cref="VjcExecutable"/>that is getting deployed.</param>
        /// <param name="deployData">The data relating to the deployment of the <see cref="VjcExecutable"/> for management of the deployment code in the service.</param>
        [Subscribe(Source = typeof(VjcExecutable), Message = typeof(IncrementalDeployData))]
        public static void UpdateIncrementalDeployData(VjcExecutable executable, IncrementalDeployData deployData)
        {
            var serviceMappings = executable.ServiceMappings;
            // Several mappings can share one engine; engine identifiers are tracked so each
            // engine's service gets the deployment data only once.
            var engineIds = new List<string>();

            foreach (var serviceMapping in serviceMappings)
            {
                // The first SupervisionService of the engine receives the data.
                var service = serviceMapping.Engine.GetServices<SupervisionService>().FirstOrDefault();
                if (!engineIds.Contains(service.Engine.Identifier))
                {
                    service.UpdateDeploymentInformation(executable.Key, deployData);
                    engineIds.Add(service.Engine.Identifier);
                }                
            }
        }

        /// <summary>
        /// Set of VjcExecutable is rebuilded while modified station name or station port
        /// </summary>
        /// <param name="stationNode">StationNode changed</param>
        /// <param name="changeInfo">changing information</param>
        [Subscribe]
        public static void UpdateOnStationNodeProperties(StationNode stationNode, EntityChange changeInfo)
        {
            if (changeInfo.State != EntityState.Modified)
            {
                return;
            }

            // VjrExecutable is rebuilded				
            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => x.BuiltState == BuiltState.OutOfDate);
            // A computer name change takes precedence; the port branch runs only when ComputerName
            // did not change.
            if (changeInfo.PropertyChanges.OfType<PropertyChange>().Any(
                x => x.Name == "ComputerName"))
            {
                var relevantExecutables = executables.Where(x =>
                   x.ServiceMappings.Any(y => y.Engine.Key == stationNode.Key));
                foreach (var executable in relevantExecutables)
                {
                    executable.SetBuiltState(BuiltState.OutOfDate, true);          
                }
            }
            else if (changeInfo.PropertyChanges.OfType<PropertyChange>().Any(
                x => x.Name == "TcpListeningPort"))
            {
                // A listening port change matters only for executables with an IoServer mapping on
                // this station.
                var relevantExecutables = executables.Where(x =>
                   x.ServiceMappings.Any(y => y.PeService is IoServer && y.Engine.Key == stationNode.Key));
                foreach (var executable in relevantExecutables.Where(x =>
                   x.ServiceMappings.Any()))
                {
                    var modbusServerServiceMappings = executable.ServiceMappings.Where(x => x.PeService is IoServer);
                    foreach (var serviceMapping in modbusServerServiceMappings)
                    {
                        // One IoDevice whose tag container supports OPC UA is enough to rebuild;
                        // break stops checking the executable's other mappings.
                        if ((serviceMapping.PeService as IoServer).IoDevices.Any(x => x.TagContainer != null &&
                            (x.TagContainer.IsOPCUASuppported())))
                        {
                            executable.SetBuiltState(BuiltState.OutOfDate, true);
                            break;
                        }
                    }
                }
            }
        }

        #region ServiceHandler

        /// <summary>
        /// On ServiceHandler Port Changed
        /// </summary>
        /// <param name="serviceHandler">Service Handler</param>
        /// <param name="eventInfo">Service Handler Port Changed event</param>
        [Subscribe]
        public static void OnServiceHandlerChanged(ServiceHandler serviceHandler, ProcessExpert.Topology.Events.ServiceHandlerPortChanged eventInfo)
        {
            DeleteCommunicationMapping(serviceHandler);
        }

        /// <summary>
        /// On ServiceHandler Deleted
        /// </summary>
        /// <param name="serviceHandler">Service Handler</param>
        /// <param name="changeInfo">Service Handler Changed Information</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Domain Event")]
        [Subscribe]
        public static void OnServiceHandlerDeleted(ServiceHandler serviceHandler, EntityChange changeInfo)
        {
            if (changeInfo.State != EntityState.Deleted)
            {
                return;
            }

            // Only secured service handlers hosted on a StationNode lead to mapping cleanup.
            if (!(serviceHandler.Engine is StationNode stationNode) || !(serviceHandler is ISecuredServiceHandler))
            {
                return;
            }

            if (stationNode.ServiceHandlers.OfType<ISecuredServiceHandler>().Count() >= 1)
            {
                DeleteCommunicationMapping(serviceHandler);
            }
        }

        /// <summary>
        /// Function pass service handler to Delete Communication Mapping 
        /// </summary>
        /// <param name="serviceHandler">Service Handler</param>
        private static void DeleteCommunicationMapping(ServiceHandler serviceHandler)
        {
            var communicationMappings = SvcExecutionContext.Current.DataProvider.All<IoDeviceCommunicationMapping>();
            foreach (var communicationMapping in communicationMappings.ToList())
            {
                // Only mappings whose server belongs to the handler's engine are considered.
                if (((IoDeviceServer)communicationMapping.Server).Parent.RootEntity.Key == serviceHandler.Engine.Key)
                {
                    // The primary handler match deletes the mapping together with its secondary
                    // part; the search goes on with the remaining mappings.
                    if (communicationMapping.TargetServiceHandler?.Key.Equals(serviceHandler.Key) == true)
                    {
                        communicationMapping.Parent.DeleteCommunicationMapping(communicationMapping);
                        continue;
                    }

                    // A secondary handler match removes only the secondary part and keeps the
                    // primary mapping.
                    if (communicationMapping.TargetSecondaryServiceHandler?.Key.Equals(serviceHandler.Key) == true)
                    {
                        DeleteSecondaryCommunicationMapping(communicationMapping);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Function to Delete CommunicationMapping 
        /// </summary>
        /// <param name="communicationMapping">communicationMapping</param>
        private static void DeleteSecondaryCommunicationMapping(IoDeviceCommunicationMapping communicationMapping)
        {
            // Usage registrations of the secondary server and handler are released before the
            // mapping is rewritten without them.
            (communicationMapping.SecondaryServer as Entity).UnregisterUsage(communicationMapping.Parent);
            var serviceHandler = communicationMapping.TargetSecondaryServiceHandler;

            if (serviceHandler != null)
            {
                serviceHandler.UnregisterUsage(communicationMapping.Parent);
            }

            // The replacement info carries only client, server and unit id, so the mapping keeps
            // its primary part and loses the secondary one.
            var info = new List<ProcessExpert.Topology.Transient.CommunicationMappingInfo>()
            {
                new ProcessExpert.Topology.Transient.IoDeviceCommunicationMappingInfo()
                {
                    Client = communicationMapping.Client,
                    Server = communicationMapping.Server,
                    UnitId = communicationMapping.UnitId
                }
            };
            communicationMapping.Parent.UpdateCommunicationMapping(info);
        }

        #endregion
    }
}
