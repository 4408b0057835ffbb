/*
 * Carries executables' mappings from an old topology root over to the root that replaces it when a
 * configuration is overwritten. The subscribed handler first snapshots the hardware, Modbus TCP,
 * peer-to-peer and peer-to-peer variable mappings that point into the old root. It pairs each old
 * device interface or Modbus TCP resource with a new one whose "§"-joined key (entity types,
 * hierarchy path, identifier) is equal. Service mappings are then re-created against the new root,
 * and the snapshots are replayed as new hardware, communication and variable mappings. The
 * collectors scan every Executable from the current execution context's data provider, and the
 * enumerators walk every equipment under a root through the recursive Collect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Events;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Holds no state: each method works from its arguments and from SvcExecutionContext.Current,
    /// so results depend on which executables the current data provider returns.
    /// </summary>
    public static class ConfigurationOverwriteHandler
    {
        /// <summary>
        /// All four snapshots are taken before any mapping is written, so they describe the
        /// mappings as they stood when the event arrived. Variable snapshots are replayed last, so
        /// their lookup sees whatever peer-to-peer mappings exist after the communication mappings
        /// have been created.
        /// </summary>
        [Subscribe]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender", Justification = "OK")]
        public static void OnConfigurationOverwrite(object sender, ConfigurationOverwriteEvent message)
        {
            // Each collector takes both roots and keeps only entries whose key exists in both, so
            // anything that has no counterpart in the new root is dropped.
            var hardwareMappings = CollectHardwareMappings(message.OldEntity, message.NewEntity);
            var modbusTcpMappings = CollectModbusTcpCommunicationMappings(message.OldEntity, message.NewEntity);
            var peerToPeerMappings = CollectPeerToPeerCommunicationMappings(message.OldEntity, message.NewEntity);
            var variableMappings = CollectVariablesCommunicationMappings(message.OldEntity, message.NewEntity);

            // Unlike the other kinds, service mappings are created directly here rather than from
            // a snapshot taken first.
            OverwriteServiceMappings(message.OldEntity, message.NewEntity);

            // Each executable's list holds copies whose Device and MappingInterface already point
            // into the new root, while ProjectFacet and AssignmentInterface are kept from the old
            // mapping.
            hardwareMappings.ForEach(x => x.Key.CreateHardwareMapping(x.Value, false));
            modbusTcpMappings.ForEach(x => ExecutableGroup.CreateCommunicationMapping(x.Key, x.Value));
            peerToPeerMappings.ForEach(x => ExecutableGroup.CreateCommunicationMapping(x.Key, x.Value));
            // The return value is discarded; an executable with an empty holder list makes
            // CreateVariableMapping return null without doing anything.
            variableMappings.ForEach(x => CreateVariableMapping(x.Key, x.Value));
        }

        /// <summary>
        /// Restores saved variables onto the first peer-to-peer mapping of the executable whose key
        /// matches a holder in the list, and whose client block matches a saved variable's block
        /// key. Every such variable of that holder is restored and the last one is returned. Returns
        /// null when nothing matches.
        /// </summary>
        private static MappedVariables CreateVariableMapping(Executable executable, List<VariableHolderInfo> list)
        {
            // Mappings are visited in collection order, and the first one that matches a holder
            // and yields at least one variable ends the search, so later matching mappings are
            // left untouched.
            foreach (PeerToPeerCommunicationMapping mapping in executable.CommunicationMappings.OfType<PeerToPeerCommunicationMapping>())
            {
                // The key is built from hierarchy paths and executable keys, not object identity,
                // so a mapping against a replacement resource whose equipment has the same path
                // gives the same key as the saved holder.
                var key = VariableHolderInfo.CalculateKey(mapping);
                // If the list holds two holders with one key, only the first is used.
                var item = list.FirstOrDefault(v => v.Key == key);
                if (item == null)
                {
                    continue;
                }

                MappedVariables result = null;
                foreach (var variable in item.Variables)
                {
                    // Blocks are matched on read and write descriptions only; for a saved block
                    // key "InA§OutA", the first client block with those two descriptions receives
                    // the variable, and variables whose block no longer exists are skipped.
                    var ioScanner = mapping.IoScannerItems.OfType<ClientIoScannerBlock>().FirstOrDefault(b => VariableHolderInfo.CalculateKey(b) == (string)variable[VariableHolderInfo.Block]);
                    if (ioScanner == null)
                    {
                        continue;
                    }

                    // When the holder has exactly one variable mapping, that mapping is evicted
                    // before the first saved variable is added. If the holder has zero mappings or
                    // more than one, nothing is evicted.
                    if (result == null && mapping.MappingHolder.VariableMappings.Count == 1)
                    {
                        mapping.MappingHolder.VariableMappings.First().Evict();
                    }

                    // Each value is unboxed from the slot VariableHolderInfo wrote, so every cast
                    // needs the exact stored type, such as a double for Offset, or it throws.
                    var v = new MappedVariables(mapping, ioScanner, -1)
                    {
                        Offset = (double)variable[VariableHolderInfo.Offset],
                        Name = (string)variable[VariableHolderInfo.Name],
                        Size = (string)variable[VariableHolderInfo.Size],
                        VariableUsage = (VariableUsage)variable[VariableHolderInfo.Usage],
                        VarType = (string)variable[VariableHolderInfo.Type],
                    };
                    result = v;
                }

                // A matching holder whose variables all lost their blocks leaves result null, so
                // the search moves on to the next mapping.
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// ToDictionary throws ArgumentException if one root holds two services with the same key;
        /// services found only in the old root are ignored.
        /// </summary>
        private static void OverwriteServiceMappings(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            // build dictionarys for processing

            var oldServices = EnumerateServices(oldEntity).ToDictionary(s => s.Key, s => s);
            var newServices = EnumerateServices(newEntity).ToDictionary(s => s.Key, s => s);

            foreach (var oldService in oldServices)
            {
                ServiceMappingArgs newService;
                if (!newServices.TryGetValue(oldService.Key, out newService))
                {
                    continue;
                }

                OverwriteServiceMapping(oldService.Value, newService);
            }
        }

        /// <summary>
        /// The new mapping reuses the old mapping's PeService but binds it to the new root, which
        /// must implement IEngine for the cast to succeed; the old mapping is not removed here.
        /// </summary>
        private static void OverwriteServiceMapping(ServiceMappingArgs oldMappingArgs, ServiceMappingArgs newMappingArgs)
        {
            // iterate over all executables
            foreach (var executable in SvcExecutionContext.Current.DataProvider.All<Executable>())
            {
                // process all service mapping using old service handler
                foreach (var mapping in executable.ServiceMappings.Where(m => m.ServiceHandler == oldMappingArgs.ServiceHandler))
                {
                    // add new service mapping
                    executable.CreateServiceMapping(mapping.PeService, (IEngine)newMappingArgs.RootEntity, false);
                }
            }
        }

        /// <summary>
        /// One args object is produced per ServiceHandler found among the physical resources of
        /// every equipment under the root.
        /// </summary>
        private static IEnumerable<ServiceMappingArgs> EnumerateServices(TopologyRootEntity entity)
        {
            return Collect(entity).SelectMany(equipment => equipment.PhysicalResources.OfType<ServiceHandler>().Select(service => new ServiceMappingArgs(entity, equipment, service)));
        }

        /// <summary>
        /// Only the new root's interfaces are indexed; the old side is recognised by comparing each
        /// mapped device's RootEntity with oldEntity.
        /// </summary>
        private static Dictionary<Executable, List<MappingItem>> CollectHardwareMappings(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            var news = EnumerateHarwareInterfaces(newEntity).ToDictionary(s => s.Key, s => s);
            var result = new Dictionary<Executable, List<MappingItem>>();

            // iterate over all executables
            foreach (var executable in SvcExecutionContext.Current.DataProvider.All<Executable>())
            {
                var items = new List<MappingItem>();

                // process all hardware mapping using old resource
                foreach (var mapping in executable.HardwareMappings)
                {
                    // A separate item is filled from the existing mapping so it can be retargeted
                    // without changing the mapping itself.
                    var mappingItem = new MappingItem
                    {
                        ProjectFacet = mapping.ProjectFacet,
                        AssignmentInterface = mapping.AssignmentInterface,
                        Device = mapping.Device,
                        MappingInterface = mapping.MappingInterface
                    };

                    // Mappings to devices under any other root are left as they are.
                    if (mappingItem.Device.RootEntity != oldEntity)
                    {
                        continue;
                    }

                    // The key comes from the old device and interface; a device of type "Drive" at
                    // "Line1/Drive2" with an interface from template "Io" at "Drive2/Io1" gives
                    // "Drive§Io§Line1/Drive2§Drive2/Io1", which a new device at the same path with
                    // the same interface also produces.
                    var key = HardwareMappingArgs.CalculateKey(mappingItem.Device, mappingItem.MappingInterface);
                    HardwareMappingArgs interfaceItem;

                    if (!news.TryGetValue(key, out interfaceItem))
                    {
                        continue;
                    }

                    // add new hardware mapping
                    mappingItem.Device = interfaceItem.Device;
                    mappingItem.MappingInterface = interfaceItem.MappingInterface;

                    items.Add(mappingItem);
                }

                // Executables with nothing to move get no entry, so the replay touches only
                // executables that had mappings with a counterpart in the new root.
                if (items.Count > 0)
                {
                    result.Add(executable, items);
                }
            }

            return result;
        }

        private static IEnumerable<HardwareMappingArgs> EnumerateHarwareInterfaces(TopologyRootEntity entity)
        {
            // Devices without a ReferenceInstance are skipped; each remaining device contributes
            // one entry per exposed interface.
            return Collect(entity).OfType<Device>().Where(device => device.ReferenceInstance != null).SelectMany(device => device.ReferenceInstance.ExposedInterfaces, (device, exposed) => new HardwareMappingArgs(device, exposed));
        }

        /// <summary>
        /// Old and new MbTcp resources are paired by key and each pair is scanned on its own;
        /// results for the same executable from different pairs are merged into one list.
        /// </summary>
        private static Dictionary<Executable, List<CommunicationMappingInfo>> CollectModbusTcpCommunicationMappings(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            var olds = EnumerateMbtcpMappingResources(oldEntity).ToDictionary(s => s.Key, s => s);
            var news = EnumerateMbtcpMappingResources(newEntity).ToDictionary(s => s.Key, s => s);
            var result = new Dictionary<Executable, List<CommunicationMappingInfo>>();

            // process all mapping resources
            foreach (var oldResource in olds)
            {
                CommunicationMappingArgs newResource;
                if (!news.TryGetValue(oldResource.Key, out newResource))
                {
                    // resource not found
                    continue;
                }

                foreach (var mapping in CollectModbusTcpCommunicationMapping(oldResource.Value, newResource))
                {
                    List<CommunicationMappingInfo> list;
                    if (!result.TryGetValue(mapping.Key, out list))
                    {
                        // The first list seen for an executable is stored as is, and lists from
                        // later pairs are appended to it.
                        result.Add(mapping.Key, mapping.Value);
                        continue;
                    }

                    list.AddRange(mapping.Value);
                }
            }

            return result;
        }

        private static Dictionary<Executable, List<CommunicationMappingInfo>> CollectModbusTcpCommunicationMapping(CommunicationMappingArgs oldMappingArgs, CommunicationMappingArgs newMappingArgs)
        {
            var result = new Dictionary<Executable, List<CommunicationMappingInfo>>();

            // iterate over all executables
            foreach (var executable in SvcExecutionContext.Current.DataProvider.All<Executable>())
            {
                // Peer-to-peer mappings are excluded here; CollectPeerToPeerCommunicationMapping
                // collects them with their executable keys and sizes.
                var mappings = executable.CommunicationMappings.OfType<MbtcpCommunicationMapping>()
                    .Where(m => !(m is PeerToPeerCommunicationMapping) && (m.Server == oldMappingArgs.Resource || m.Client == oldMappingArgs.Resource)).ToList();
                var items = new List<CommunicationMappingInfo>();

                // process all communication mapping using old resource
                foreach (var mapping in mappings)
                {
                    // Only the side that referenced the old resource is swapped for the new one,
                    // and the other side is kept; the casts need the new resource to implement the
                    // matching client or server interface.
                    var client = mapping.Client == oldMappingArgs.Resource ? (ICommunicationMappingClient)newMappingArgs.Resource : mapping.Client;
                    var server = mapping.Server == oldMappingArgs.Resource ? (ICommunicationMappingServer)newMappingArgs.Resource : mapping.Server;

                    foreach (var io in mapping.IoScannerItems.OfType<ClientIoScannerBlock>())
                    {
                        // When the server was replaced, its block is looked up on the new server
                        // by the full path of the old block's element, giving null if nothing
                        // matches; otherwise the old block is reused.
                        ServerIoScannerBlock serverIo = mapping.Server == oldMappingArgs.Resource ? GetServerIoScannerBlock((PhysicalResource)server, io.Source.IoScannerElement.FullPath) : io.Source;

                        // One add action is built per client I/O block, carrying its descriptions,
                        // hold-last-value flag, timeout and scan rate.
                        var item = new MbTcpMappingInfo
                        {
                            Action = MappingAction.Add,
                            Client = client,
                            Server = server,
                            ServerIoScannerItem = serverIo,
                            WriteDescription = io.WriteDescription,
                            ReadDescription = io.ReadDescription,
                            HoldLastValue = io.HoldLastValue,
                            TimeOut = io.Timeout,
                            ScanRate = io.ScanRate,
                        };

                        items.Add(item);
                    }
                }

                // add new communication mapping
                if (items.Any())
                {
                    result.Add(executable, items);
                }
            }

            return result;
        }

        private static ServerIoScannerBlock GetServerIoScannerBlock(PhysicalResource resource, string path)
        {
            // The configuration used is the first MbTcpServerLogicalConfiguration on the parent's
            // physical configuration whose Target is this resource.
            var config = resource.Parent.PhysicalConfiguration.Elements.OfType<MbTcpServerLogicalConfiguration>().FirstOrDefault(c => c.Target == resource);
            if (config != null)
            {
                return config.IoScannerItems.OfType<ServerIoScannerBlock>().FirstOrDefault(io => io.IoScannerElement.FullPath == path);
            }

            return null;
        }

        private static IEnumerable<CommunicationMappingArgs> EnumerateMbtcpMappingResources(TopologyRootEntity entity)
        {
            // Only MbTcpServer and MbTcpClient resources are kept, each paired with the equipment
            // that holds it, whose type and hierarchy path go into the key.
            return Collect(entity).SelectMany(equipment => equipment.PhysicalResources, (equipment, resource) => new { equipment, resource }).Where(a => a.resource is MbTcpServer || a.resource is MbTcpClient).Select(a => new CommunicationMappingArgs(a.equipment, a.resource));
        }

        /// <summary>
        /// Pairing and merging work as in the Modbus TCP collector, but each pair yields only
        /// peer-to-peer mappings.
        /// </summary>
        private static Dictionary<Executable, List<CommunicationMappingInfo>> CollectPeerToPeerCommunicationMappings(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            var olds = EnumerateMbtcpMappingResources(oldEntity).ToDictionary(s => s.Key, s => s);
            var news = EnumerateMbtcpMappingResources(newEntity).ToDictionary(s => s.Key, s => s);
            var result = new Dictionary<Executable, List<CommunicationMappingInfo>>();

            // process all mapping resources
            foreach (var oldResource in olds)
            {
                CommunicationMappingArgs newResource;
                if (!news.TryGetValue(oldResource.Key, out newResource))
                {
                    // resource not found
                    continue;
                }

                foreach (var mapping in CollectPeerToPeerCommunicationMapping(oldResource.Value, newResource))
                {
                    List<CommunicationMappingInfo> list;
                    if (!result.TryGetValue(mapping.Key, out list))
                    {
                        result.Add(mapping.Key, mapping.Value);
                        continue;
                    }

                    list.AddRange(mapping.Value);
                }
            }

            return result;
        }

        private static Dictionary<Executable, List<CommunicationMappingInfo>> CollectPeerToPeerCommunicationMapping(CommunicationMappingArgs oldMappingArgs, CommunicationMappingArgs newMappingArgs)
        {
            var dataProvider = SvcExecutionContext.Current.DataProvider;
            var result = new Dictionary<Executable, List<CommunicationMappingInfo>>();

            // iterate over all executables
            foreach (var executable in dataProvider.All<Executable>())
            {
                // Filtering on either end before OfType picks up a mapping when its client or its
                // server was the old resource.
                var mappings = executable.CommunicationMappings.Where(m => m.Server == oldMappingArgs.Resource || m.Client == oldMappingArgs.Resource).OfType<PeerToPeerCommunicationMapping>().ToList();
                var items = new List<CommunicationMappingInfo>();

                // process all communication mapping using old resource
                foreach (var mapping in mappings)
                {
                    foreach (var io in mapping.IoScannerItems.OfType<ClientIoScannerBlock>())
                    {
                        // Besides the block settings, the item carries the client and server
                        // executable keys and the total read and write sizes; no server block is
                        // looked up for peer-to-peer.
                        var item = new MbTcpMappingInfo
                        {
                            IsPeerToPeer = true,
                            Action = MappingAction.Add,
                            Client = mapping.Client == oldMappingArgs.Resource ? (ICommunicationMappingClient)newMappingArgs.Resource : mapping.Client,
                            ClientExecutableKey = mapping.Parent.Key,
                            Server = mapping.Server == oldMappingArgs.Resource ? (ICommunicationMappingServer)newMappingArgs.Resource : mapping.Server,
                            ServerExecutableKey = mapping.PartnerExecutable.Key,
                            WriteDescription = io.WriteDescription,
                            ReadDescription = io.ReadDescription,
                            HoldLastValue = io.HoldLastValue,
                            TimeOut = io.Timeout,
                            ScanRate = io.ScanRate,
                            WriteSize = io.TotalWriteSize,
                            ReadSize = io.TotalReadSize,
                        };

                        items.Add(item);
                    }
                }

                // add new communication mapping
                if (items.Any())
                {
                    result.Add(executable, items);
                }
            }

            return result;
        }

        /// <summary>
        /// The new resource is only checked for existence; the snapshot is read from old mappings
        /// and restored later by key.
        /// </summary>
        private static Dictionary<Executable, List<VariableHolderInfo>> CollectVariablesCommunicationMappings(TopologyRootEntity oldEntity, TopologyRootEntity newEntity)
        {
            var olds = EnumerateMbtcpMappingResources(oldEntity).ToDictionary(s => s.Key, s => s);
            var news = EnumerateMbtcpMappingResources(newEntity).ToDictionary(s => s.Key, s => s);
            var result = new Dictionary<Executable, List<VariableHolderInfo>>();

            // process all mapping resources
            foreach (var oldResource in olds)
            {
                CommunicationMappingArgs newResource;
                if (!news.TryGetValue(oldResource.Key, out newResource))
                {
                    // resource not found
                    continue;
                }

                foreach (var mapping in CollectVariablesCommunicationMapping(oldResource.Value))
                {
                    List<VariableHolderInfo> list;
                    if (!result.TryGetValue(mapping.Key, out list))
                    {
                        result.Add(mapping.Key, mapping.Value);
                        continue;
                    }

                    list.AddRange(mapping.Value);
                }
            }

            return result;
        }

        private static Dictionary<Executable, List<VariableHolderInfo>> CollectVariablesCommunicationMapping(CommunicationMappingArgs oldMappingArgs)
        {
            var dp = SvcExecutionContext.Current.DataProvider;
            var result = new Dictionary<Executable, List<VariableHolderInfo>>();

            // iterate over all executables
            foreach (var executable in dp.All<Executable>())
            {
                var mappings = executable.CommunicationMappings.Where(m => m.Server == oldMappingArgs.Resource || m.Client == oldMappingArgs.Resource).OfType<PeerToPeerCommunicationMapping>().ToList();
                var items = new List<VariableHolderInfo>();

                // process all communication mapping using old resource
                foreach (var mapping in mappings)
                {
                    items.Add(new VariableHolderInfo(mapping));
                }

                // Unlike the other collectors, every executable gets an entry, even with an empty
                // list, and lists from later resource pairs are appended to it by the caller.
                result.Add(executable, items);
            }

            return result;
        }

        /// <summary>
        /// Walks depth-first with each parent before its children: for a root with equipment A
        /// (children A1, A2) and B it yields A, A1, A2, B. It is lazy, so the tree is walked again
        /// each time the sequence is enumerated.
        /// </summary>
        private static IEnumerable<Equipment> Collect(TopologyRootEntity entity)
        {
            foreach (var child in entity.Equipments)
            {
                yield return child;
                foreach (var c in Collect(child))
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Yields every descendant of the given equipment in the same order, but not the equipment
        /// itself.
        /// </summary>
        private static IEnumerable<Equipment> Collect(Equipment entity)
        {
            foreach (var child in entity.Children)
            {
                yield return child;
                foreach (var c in Collect(child))
                {
                    yield return c;
                }
            }
        }

        #region Service Mapping Args

        /// <summary>
        /// Identifies a ServiceHandler within a root so the matching handler in another root can be
        /// found by key.
        /// </summary>
        private class ServiceMappingArgs
        {
            public ServiceMappingArgs(TopologyRootEntity entity, Equipment equipment, ServiceHandler service)
            {
                this.RootEntity = entity;
                this.Equipment = equipment;
                this.ServiceHandler = service;
            }

            public TopologyRootEntity RootEntity { get; private set; }

            private Equipment Equipment { get; set; }

            public ServiceHandler ServiceHandler { get; private set; }

            public string Key
            {
                get
                {
                    // When Identifier is null or whitespace the handler's runtime type name is
                    // used; equipment type "Station", handler type "Svc", path "Plant/S1" and an
                    // empty identifier on a FooHandler give "Station§Svc§Plant/S1§FooHandler".
                    var temp = new[] { this.Equipment.EntityType, this.ServiceHandler.EntityType, this.Equipment.HierarchyPath, string.IsNullOrWhiteSpace(this.ServiceHandler.Identifier) ? this.ServiceHandler.GetType().Name : this.ServiceHandler.Identifier };

                    return string.Join("§", temp);
                }
            }
        }

        #endregion Service Mapping Args

        #region Hardware Mapping Args

        /// <summary>
        /// Pairs a device with one of the interfaces its reference instance exposes.
        /// </summary>
        private class HardwareMappingArgs
        {
            public HardwareMappingArgs(Device device, InstanceInterface @interface)
            {
                this.Device = device;
                this.MappingInterface = @interface;
            }

            public Device Device { get; private set; }

            public InstanceInterface MappingInterface { get; private set; }

            public string Key
            {
                get
                {
                    return CalculateKey(this.Device, this.MappingInterface);
                }
            }

            /// <summary>
            /// Static so an existing mapping's device and interface can be keyed without building
            /// an args object.
            /// </summary>
            public static string CalculateKey(Equipment device, InstanceInterface @interface)
            {
                var temp = new[] { device.EntityType, @interface.TemplateIdentifier, device.HierarchyPath, @interface.FullPath };

                return string.Join("§", temp);
            }
        }

        #endregion Hardware Mapping Args

        #region Communication Mapping Args

        /// <summary>
        /// Identifies an MbTcp resource by its equipment and identity so resources can be paired
        /// across roots.
        /// </summary>
        private class CommunicationMappingArgs
        {
            public CommunicationMappingArgs(Equipment equipment, PhysicalResource resource)
            {
                this.Equipment = equipment;
                this.Resource = resource;
            }

            private Equipment Equipment { get; set; }

            public PhysicalResource Resource { get; private set; }

            public string Key
            {
                get
                {
                    // As in the service key, the resource's runtime type name is used when
                    // Identifier is blank.
                    var temp = new[] { this.Equipment.EntityType, this.Resource.EntityType, this.Equipment.HierarchyPath, string.IsNullOrWhiteSpace(this.Resource.Identifier) ? this.Resource.GetType().Name : this.Resource.Identifier };

                    return string.Join("§", temp);
                }
            }
        }

        /// <summary>
        /// Snapshot of one peer-to-peer mapping's variable mappings, keyed so the variables can be
        /// replayed onto a later mapping with the same key.
        /// </summary>
        private class VariableHolderInfo
        {
            /// <summary>
            /// Slot indexes into each snapshot array.
            /// </summary>
            public const int Block = 0;
            public const int Offset = 1;
            public const int Name = 2;
            public const int Size = 3;
            public const int Usage = 4;
            public const int Type = 5;

            public VariableHolderInfo(PeerToPeerCommunicationMapping mapping)
            {
                this.Key = CalculateKey(mapping);

                var list = new List<object[]>();

                foreach (var variable in mapping.MappingHolder.VariableMappings)
                {
                    // Only the slots Block through Type are filled; the remaining entries stay
                    // null.
                    object[] item = new object[32];
                    // The block is stored as its description key rather than a reference, so it
                    // can be matched against blocks of a different mapping.
                    item[Block] = CalculateKey(variable.ClientScannerBlock);
                    item[Offset] = variable.Offset;
                    item[Name] = variable.Name;
                    item[Size] = variable.Size;
                    item[Usage] = variable.VariableUsage;
                    item[Type] = variable.VarType;

                    list.Add(item);
                }

                // Wrapped read-only so the snapshot list cannot be changed through Variables.
                this.Variables = new System.Collections.ObjectModel.ReadOnlyCollection<object[]>(list);
            }

            public string Key { get; private set; }

            public IReadOnlyList<object[]> Variables { get; private set; }

            /// <summary>
            /// The casts throw InvalidCastException unless the server is an MbTcpServer and the
            /// client an MbTcpClient. Executable keys use the invariant culture so the key does not
            /// vary with locale; server parent "Plant/P1", partner key 7, client parent "Plant/P2"
            /// and own key 3 give "Plant/P1§7§Plant/P2§3".
            /// </summary>
            public static string CalculateKey(PeerToPeerCommunicationMapping mapping)
            {
                var temp = new[]
                {
                    ((MbTcpServer)mapping.Server).Parent.HierarchyPath,
                    mapping.PartnerExecutable.Key.ToString(CultureInfo.InvariantCulture),
                    ((MbTcpClient)mapping.Client).Parent.HierarchyPath,
                    mapping.Parent.Key.ToString(CultureInfo.InvariantCulture),
                };

                return string.Join("§", temp);
            }

            /// <summary>
            /// Only the descriptions are used, so blocks with equal read and write descriptions
            /// share a key; "Status" and "Command" give "Status§Command".
            /// </summary>
            public static string CalculateKey(IoScannerBlock block)
            {
                var temp = new[]
                {
                    block.ReadDescription,
                    block.WriteDescription,
                };

                return string.Join("§", temp);
            }
        }

        #endregion Communication Mapping Args
    }
}
