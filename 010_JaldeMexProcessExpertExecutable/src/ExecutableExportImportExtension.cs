/*
 * Connects a project's executable data to the generic export, import and reporting steps. Export
 * and hierarchy building look up the project's ExecutableGroup through the data provider and hand
 * off to its IExportable side. Import first deserializes an ExecutableGroupRecord, then passes it
 * the ExecutableGroup child of the chosen project node. ValidateExecutable runs over the records
 * of several project nodes, checking partner links and then memory and communication mappings, and
 * returns the first error list it meets. The two report methods flatten a project's executables
 * into control or supervision rows for communication, service and hardware mappings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;
using BaseEntity = JaldeMex.ProcessExpert.Topology.BaseEntity;
using Device = JaldeMex.ProcessExpert.Topology.Device;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Holds no fields; every method works from the ambient SvcExecutionContext.Current data
    /// provider or TypeCache.Current, so results depend on whatever context is current when the
    /// method is called.
    /// </summary>
    public class ExecutableExportImportExtension : IExecutableExportImportExtension, IServerExtension
    {
        /// <summary>
        /// Answers whether the executable extension takes part for this project at all; callers can
        /// use it to skip Export and the hierarchy methods, which assume a group exists.
        /// </summary>
        public bool IsSupported(Project.Project project)
        {
            // True exactly when the provider's First query for an ExecutableGroup whose
            // TargetProject equals the given project yields a non-null result.
            return
                (SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?",
                                                                                 project) != null);
        }

        /// <summary>
        /// Writes the project's executables into the formatter under the given project node of the
        /// export tree.
        /// </summary>
        public void Export(IFormatter formatter, Project.Project project, NodeItem projectNode)
        {
            // Uses the same TargetProject query as IsSupported, and the result is cast to
            // IExportable without a null check, so this expects IsSupported to have been true for
            // the project.
            var executableGroup =
                SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?", project);
            ((IExportable) executableGroup).Export(formatter, projectNode);
        }

        /// <summary>
        /// Builds the selectable tree that the export dialog shows for this project's executables.
        /// </summary>
        public NodeItem CreateExportHierarchy(Project.Project project)
        {
            var executableGroup =
                SvcExecutionContext.Current.DataProvider.First<ExecutableGroup>("TargetProject = ?", project);
            // The group itself builds the tree; this method only finds the group and forwards the
            // call.
            return ((IExportable) executableGroup).CreateExportHierarchy();
        }

        /// <summary>
        /// Reads the executable part of an import file and turns it into a selectable tree.
        /// </summary>
        public NodeItem CreateImportHierarchy(IFormatter formatter, string projectName)
        {
            IExternalizable executableRecord;
            try
            {
                // The entry name is the project name with "Executables" appended, so project "P1"
                // is read from entry "P1Executables"; export must have written it under the same
                // name.
                executableRecord = formatter.Deserialize(projectName + "Executables");
            }
            catch (SerializationException)
            {
                // A SerializationException is reported to the user as an InvalidXmlFileException
                // saying the file came from a different version, rather than letting the
                // serializer's exception escape.
                throw new InvalidXmlFileException(string.Format(CultureInfo.InvariantCulture,
                                                                "Unable to import the file because it was created with a different version of Process Expert.",
                                                                PesVersion.AssemblyVersion()));
            }

            // The deserialized record must be an ExecutableGroupRecord, or the cast throws
            // InvalidCastException.
            return ((ExecutableGroupRecord) executableRecord).CreateImportHierarchy();
        }

        /// <summary>
        /// Imports the executables from a record produced by CreateImportHierarchy, guided by what
        /// is selected under the project node.
        /// </summary>
        public ImportResult Import(IExternalizable records, string projectName,
                                   NodeItem projectNode)
        {
            // Picks the first child of the project node whose TypeId matches the ExecutableGroup
            // entity type, and the record imports against that subtree; ImportCommunicationMapping
            // and SetBuildStateAfterImport locate the same node the same way.
            return ((ExecutableGroupRecord) records).Import(projectNode.Children.First(
                c =>
                c.TypeId ==
                TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup))));
        }

        /// <summary>
        /// A separate import step for communication mappings, kept apart from Import so the caller
        /// can run it at its own point in the import sequence.
        /// </summary>
        public ImportResult ImportCommunicationMapping(IExternalizable records,
                                                       string projectName,
                                                       NodeItem projectNode)
        {
            // Same node lookup as Import; only the record method called differs.
            return ((ExecutableGroupRecord) records).ImportCommunicationMapping(projectNode.Children.First(
                c =>
                c.TypeId ==
                TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup))));
        }

        /// <summary>
        /// Lets the record restore the build state of imported executables once the earlier import
        /// steps have run.
        /// </summary>
        public void SetBuildStateAfterImport(IExternalizable records, string projectName,
                                             NodeItem projectNode)
        {
            ((ExecutableGroupRecord) records).SetBuildStateAfterImport(projectNode.Children.First(
                c =>
                c.TypeId ==
                TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup))));
        }

        /// <summary>
        /// Checks the executables chosen for import across every project node in the dictionary and
        /// returns either the first non-empty list of errors or an empty list.
        /// </summary>
        public IList<string> ValidateExecutable(
            Dictionary<NodeItem, IExternalizable> executableRecords)
        {
            // Maps an executable's full path to its partner executables; it is filled only for
            // selected executables whose communication mapping is selected or absent.
            var partnerExecutableRecordLists = new Dictionary<string, IList<PartnerExecutableRecord>>();
            // Every executable from every record, selected or not; the memory and mapping checks
            // below are given this whole list.
            var executables = new List<ExecutableRecord>();
            // Maps the full path of each selected executable to whether its communication-mapping
            // node exists and is selected; that flag decides below whether client memory and
            // mappings are checked.
            var executablesDictionary = new Dictionary<string, bool>();
            IList<string> errors;

            foreach (NodeItem key in executableRecords.Keys)
            {
                // Each dictionary value must be an ExecutableGroupRecord; the key is the project
                // node the record belongs to.
                IList<ExecutableRecord> executablesPerKey = ((ExecutableGroupRecord) executableRecords[key]).Executables;
                executables.AddRange(executablesPerKey);
                // Finds the ExecutableGroup node under this project node, whose children are the
                // per-executable nodes of the selection tree.
                NodeItem executableGroupNode =
                    key.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup)));
                if (executableGroupNode != null)
                {
                    // Identifiers of the executables the user ticked under this group.
                    List<string> selectedExecutables =
                        executableGroupNode.Children.Where(s => s.IsSelected).Select(s => s.Identifier).ToList();

                    foreach (ExecutableRecord executableRecord in executablesPerKey)
                    {
                        // Matches a record to its tree node by Identifier; records with no node
                        // are left out of both dictionaries.
                        NodeItem currentNode =
                            executableGroupNode.Children.FirstOrDefault(
                                s => s.Identifier == executableRecord.Identifier);
                        if (currentNode != null)
                        {
                            NodeItem communicationMappingItem =
                                currentNode.Children.FirstOrDefault(
                                    s =>
                                    s.TypeId ==
                                    TypeCache.Current.GetEntityTypeId(typeof (CommunicationMapping)));
                            // An executable with no communication-mapping node counts as checked
                            // here, so its partner links are still validated.
                            bool communicationMappingItemChecked = (communicationMappingItem == null ||
                                                                    communicationMappingItem.IsSelected);

                            // Only selected executables are recorded. Because Dictionary.Add
                            // throws on an existing key, two selected executables with the same
                            // full path, even from different project nodes, raise
                            // ArgumentException.
                            if (selectedExecutables.Contains(executableRecord.Identifier))
                            {
                                // Unlike communicationMappingItemChecked, the stored flag is false
                                // when the mapping node is absent, so such an executable gets the
                                // server memory check but not the client checks.
                                executablesDictionary.Add(executableRecord.ExecutableFullPath,
                                                          (communicationMappingItem != null &&
                                                           communicationMappingItem.IsSelected));
                            }

                            // Requires the executable to be selected, its mapping checked or
                            // absent, and a non-null partner list; all three must hold for the
                            // partner entry to be added.
                            if (selectedExecutables.Contains(executableRecord.Identifier) &
                                communicationMappingItemChecked
                                && executableRecord.PartnerExecutables != null)
                            {
                                partnerExecutableRecordLists.Add(executableRecord.ExecutableFullPath,
                                                                 executableRecord.PartnerExecutables);
                            }
                        }
                    }
                }
            }

            // Partner links are checked first across all collected executables; any error here
            // ends validation before any memory check runs.
            errors = ExecutableGroupRecord.ValidateExecutable(partnerExecutableRecordLists);
            if (errors.Any())
            {
                return errors;
            }

            // Walks every collected executable, but the ContainsKey test below restricts the
            // checks to the selected ones.
            foreach (ExecutableRecord executableRecord in executables.ToList())
            {
                bool checkClientMemory;
                // TryGetValue leaves checkClientMemory false for a path that is not in the
                // dictionary, and ContainsKey then skips it.
                executablesDictionary.TryGetValue(executableRecord.ExecutableFullPath, out checkClientMemory);
                if (executablesDictionary.ContainsKey(executableRecord.ExecutableFullPath))
                {
                    // Server memory is checked against the whole executable list, so unselected
                    // executables are also passed to the check.
                    errors = executableRecord.CheckServerMemory(executables);
                    if (errors.Any())
                    {
                        return errors;
                    }

                    // Client memory and communication mapping are checked only when the
                    // executable's communication-mapping node was present and selected.
                    if (checkClientMemory)
                    {
                        errors = executableRecord.CheckClientMemory();
                        if (errors.Any())
                        {
                            return errors;
                        }

                        // Runs only after the client memory check has passed for this executable.
                        errors = executableRecord.ValidateCommunicationMapping(executables);
                        if (errors.Any())
                        {
                            return errors;
                        }
                    }
                }
            }

            // Reaching here means every check passed; callers test the result for emptiness rather
            // than null.
            var emptyErrorList = new List<string>();
            return emptyErrorList;
        }

        /// <summary>
        /// Builds one control report entry per executable of the project, listing its communication
        /// rows, variable mappings, service mappings and hardware mappings.
        /// </summary>
        public IList<FoundationEssentials.Reporting.ControlExecutable> GetControlExecutables(Project.Project project)
        {
            IList<FoundationEssentials.Reporting.ControlExecutable> listOfControlExecutables = new List<FoundationEssentials.Reporting.ControlExecutable>();
            // Null when the project has no ExecutableGroup, in which case the method returns an
            // empty list.
            var executable = SvcExecutionContext.Current.DataProvider.All<ExecutableGroup>().Where(x => x.TargetProject == project).FirstOrDefault();
            if (executable != null && executable.Executables != null && executable.Executables.Any())
            {
                foreach (var topExecutable in executable.Executables)
                {
                    FoundationEssentials.Reporting.ControlExecutable controlExecutable = new FoundationEssentials.Reporting.ControlExecutable();
                    controlExecutable.Identifier = topExecutable.Identifier;
                    // CommunicationMappings and VariableMappings are created only when the
                    // executable has communication mappings, so otherwise they keep the
                    // ControlExecutable's defaults.
                    if (topExecutable.CommunicationMappings != null && topExecutable.CommunicationMappings.Any())
                    {
                        controlExecutable.CommunicationMappings = new List<ControlCommunicationMapping>();
                        controlExecutable.VariableMappings = new List<VariableMappingEditor>();
                        foreach (var commMap in topExecutable.CommunicationMappings)
                        {
                            // The test is on the exact runtime type, so a subclass of
                            // MbtcpCommunicationMapping would not match; mapping types other than
                            // Modbus TCP and peer to peer add no rows.
                            if (commMap.GetType().Equals(typeof(MbtcpCommunicationMapping)))
                            {
                                var mappingInfo = commMap as MbtcpCommunicationMapping;
                                // One report row is added per IO scanner block of the mapping.
                                foreach (IoScannerBlock item in mappingInfo.IoScannerItems)
                                {
                                    ControlCommunicationMapping currentControlComMap = new ControlCommunicationMapping();
                                    currentControlComMap.CommunicationInstance = commMap.Client?.ClientResourceIdentifier;
                                    currentControlComMap.Service = item.ServiceType;
                                    // The server is cast to PhysicalResource, so a server of
                                    // another type throws InvalidCastException; the
                                    // null-conditional chain then yields null when any of Parent
                                    // or RootEntity is missing.
                                    currentControlComMap.ClientServer = ((PhysicalResource)commMap.Server)?.Parent?.RootEntity?.Identifier;
                                    // A size that converts to an empty string counts as absent,
                                    // and the two flags pick one of three row shapes.
                                    bool isReadSizeNull = string.IsNullOrEmpty(System.Convert.ToString(item.TotalReadSize));
                                    bool isWriteSizeNull = string.IsNullOrEmpty(System.Convert.ToString(item.TotalWriteSize));
                                    // Both sizes present: for read 10 and write 4 the Size becomes
                                    // "10/4" and the Direction "Read/Write".
                                    if (!isReadSizeNull && !isWriteSizeNull)
                                    {
                                        // Descriptions "A" and "B" give "A/B"; if only one is set
                                        // it is used alone, and if neither is set the Description
                                        // stays unset.
                                        if (!string.IsNullOrEmpty(item.ReadDescription) && !string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.ReadDescription + "/" + item.WriteDescription;
                                        }
                                        else if (!string.IsNullOrEmpty(item.ReadDescription) && string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.ReadDescription;
                                        }
                                        else if (string.IsNullOrEmpty(item.ReadDescription) && !string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.WriteDescription;
                                        }

                                        currentControlComMap.Direction = "Read/Write";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalReadSize) + "/" + System.Convert.ToString(item.TotalWriteSize);
                                    }
                                    else if (!isReadSizeNull && isWriteSizeNull)
                                    {
                                        currentControlComMap.Description = item.ReadDescription;
                                        currentControlComMap.Direction = "Read";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalReadSize);
                                    }
                                    else if (isReadSizeNull && !isWriteSizeNull)
                                    {
                                        currentControlComMap.Description = item.WriteDescription;
                                        currentControlComMap.Direction = "Write";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalWriteSize);
                                    }

                                    currentControlComMap.Type = "MbTcp";
                                    controlExecutable.CommunicationMappings.Add(currentControlComMap);
                                }
                            }
                            else if (commMap.GetType().Equals(typeof(PeerToPeerCommunicationMapping)))
                            {
                                var mappingInfo = commMap as PeerToPeerCommunicationMapping;
                                foreach (IoScannerBlock item in mappingInfo.IoScannerItems)
                                {
                                    ControlCommunicationMapping currentControlComMap = new ControlCommunicationMapping();
                                    currentControlComMap.CommunicationInstance = commMap.Client?.ClientResourceIdentifier;
                                    // Unlike Modbus TCP rows, the service is built from the
                                    // parent's project identifier and identifier joined by a dot,
                                    // e.g. project "P" and parent "X" give "P.X".
                                    currentControlComMap.Service = commMap.Parent?.ProjectIdentifier + "." + commMap.Parent?.Identifier;
                                    currentControlComMap.ClientServer = ((PhysicalResource)commMap.Server)?.Parent?.RootEntity?.Identifier;
                                    bool isReadSizeNull = string.IsNullOrEmpty(System.Convert.ToString(item.TotalReadSize));
                                    bool isWriteSizeNull = string.IsNullOrEmpty(System.Convert.ToString(item.TotalWriteSize));
                                    if (!isReadSizeNull && !isWriteSizeNull)
                                    {
                                        if (!string.IsNullOrEmpty(item.ReadDescription) && !string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.ReadDescription + "/" + item.WriteDescription;
                                        }
                                        else if (!string.IsNullOrEmpty(item.ReadDescription) && string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.ReadDescription;
                                        }
                                        else if (string.IsNullOrEmpty(item.ReadDescription) && !string.IsNullOrEmpty(item.WriteDescription))
                                        {
                                            currentControlComMap.Description = item.WriteDescription;
                                        }

                                        currentControlComMap.Direction = "Read/Write";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalReadSize) + "/" + System.Convert.ToString(item.TotalWriteSize);
                                    }
                                    else if (!isReadSizeNull && isWriteSizeNull)
                                    {
                                        currentControlComMap.Description = item.ReadDescription;
                                        currentControlComMap.Direction = "Read";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalReadSize);
                                    }
                                    else if (isReadSizeNull && !isWriteSizeNull)
                                    {
                                        currentControlComMap.Description = item.WriteDescription;
                                        currentControlComMap.Direction = "Write";
                                        currentControlComMap.Size = System.Convert.ToString(item.TotalWriteSize);
                                    }

                                    currentControlComMap.Type = "Peer to Peer";
                                    controlExecutable.CommunicationMappings.Add(currentControlComMap);
                                }

                                // Variable mappings come only from peer-to-peer mappings that have
                                // a MappingHolder; each MappedVariables entry adds one editor row.
                                if ((mappingInfo as PeerToPeerCommunicationMapping).MappingHolder != null)
                                {
                                    foreach (MappedVariables mVar in (mappingInfo as PeerToPeerCommunicationMapping).MappingHolder.VariableMappings)
                                    {
                                        VariableMappingEditor variableMapping = new VariableMappingEditor();
                                        // The offset is turned into text for the report's Position
                                        // column.
                                        variableMapping.Position = System.Convert.ToString(mVar.Offset);
                                        variableMapping.Identifier = mVar.Identifier;
                                        variableMapping.Type =mVar.VarType;
                                        variableMapping.Size = mVar.Size;
                                        variableMapping.Description = mVar.Description;
                                        controlExecutable.VariableMappings.Add(variableMapping);
                                    }
                                }
                            }
                        }
                    }

                    // ServiceMappings stays at its default when the executable has no service
                    // mappings.
                    if (topExecutable.ServiceMappings != null && topExecutable.ServiceMappings.Any())
                    {
                        controlExecutable.ServiceMappings = new List<ControlServiceMapping>();
                        foreach (ServiceMapping map in topExecutable.ServiceMappings)
                        {
                            ControlServiceMapping contrlServiceMapping = new ControlServiceMapping();
                            contrlServiceMapping.Service = map.PeService.Identifier;
                            // When the engine is a StationNode with more than one secured service
                            // handler, the handler is named in brackets, e.g. engine "E1" and
                            // handler "H2" give "E1 [H2]"; otherwise only the engine identifier is
                            // shown.
                            if (map.Engine is StationNode && ((map.Engine as StationNode).ServiceHandlers.OfType<ISecuredServiceHandler>()).Count() > 1)
                            {
                                contrlServiceMapping.Engine = ((ITopologyEntity)map.Engine).Identifier + " [" + ((BaseEntity)map.ServiceHandler).Identifier + "]";
                            }
                            else
                            {
                                contrlServiceMapping.Engine = ((ITopologyEntity)map.Engine).Identifier;
                            }
                            controlExecutable.ServiceMappings.Add(contrlServiceMapping);
                        }
                    }

                    // Unlike the other lists, HardwareMappings is always created, so it is empty
                    // rather than left at its default when nothing can be mapped.
                    controlExecutable.HardwareMappings = new List<ControlHardwareMapping>();
                    // May return null, in which case no hardware rows are added.
                    var exeGrpObj = topExecutable.GetCompatibleDataForHardwareMapping();
                    if (exeGrpObj != null)
                    {
                        foreach (Device device in exeGrpObj.MappableDevices)
                        {
                            // Only enabled exposed interfaces whose port interface type is Mapping
                            // produce rows, one row per device and interface.
                            foreach (InstanceInterface hardwareInterface in ((Instance)device.ReferenceInstance).ExposedInterfaces.Where(m => m.IsEnabled && m.Port.Interface.Type == InterfaceType.Mapping))
                            {
                                ControlHardwareMapping currentControlHardwareMapping = new ControlHardwareMapping();
                                // A row is filled from an existing hardware mapping only when both
                                // the device and the interface match under the == operator.
                                var hardwaremappingInstance = topExecutable.HardwareMappings.FirstOrDefault(m => m.Device == device && m.MappingInterface == hardwareInterface);
                                if (hardwaremappingInstance != null)
                                {
                                    currentControlHardwareMapping.HWInstance = hardwaremappingInstance.Device.Identifier;
                                    // The interface name is qualified by its parent path when
                                    // there is one, e.g. ParentPath "S1" and Identifier "C0" give
                                    // "S1.C0".
                                    currentControlHardwareMapping.HWMappingInterface = string.IsNullOrEmpty(hardwaremappingInstance.MappingInterface.ParentPath) ? hardwaremappingInstance.MappingInterface.Identifier : hardwaremappingInstance.MappingInterface.ParentPath + "." + hardwaremappingInstance.MappingInterface.Identifier;
                                    currentControlHardwareMapping.AppInstance = hardwaremappingInstance.ProjectFacet.InstanceIdentifier;
                                    currentControlHardwareMapping.AppFacet = hardwaremappingInstance.ProjectFacet.Identifier;
                                }
                                else
                                {
                                    // Unmapped interfaces are still listed, with the device and
                                    // interface filled in and the application instance and facet
                                    // set to empty strings.
                                    currentControlHardwareMapping.HWInstance = device.Identifier;
                                    currentControlHardwareMapping.HWMappingInterface = string.IsNullOrEmpty(hardwareInterface.ParentPath) ? hardwareInterface.Identifier : hardwareInterface.ParentPath + "." + hardwareInterface.Identifier;
                                    currentControlHardwareMapping.AppInstance = string.Empty;
                                    currentControlHardwareMapping.AppFacet = string.Empty;
                                }
                                controlExecutable.HardwareMappings.Add(currentControlHardwareMapping);
                            }
                        }
                    }

                    listOfControlExecutables.Add(controlExecutable);
                }
            }

            return listOfControlExecutables;
        }

        /// <summary>
        /// Builds one supervision report entry per executable of the project, with IO device
        /// communication rows and service mappings.
        /// </summary>
        public IList<FoundationEssentials.Reporting.SupervisionExecutable> GetSupervisionExecutables(Project.Project project)
        {
            IList<FoundationEssentials.Reporting.SupervisionExecutable> listOfSupervisionExecutables = new List<FoundationEssentials.Reporting.SupervisionExecutable>();
            // Null when the project has no ExecutableGroup, which yields an empty list.
            var executable = SvcExecutionContext.Current.DataProvider.All<ExecutableGroup>().Where(x => x.TargetProject == project).FirstOrDefault();
            if (executable != null && executable.Executables != null && executable.Executables.Any())
            {
                foreach (var topExecutable in executable.Executables)
                {
                    FoundationEssentials.Reporting.SupervisionExecutable supervisionExecutable = new FoundationEssentials.Reporting.SupervisionExecutable();
                    supervisionExecutable.Identifier = topExecutable.Identifier;
                    if (topExecutable.CommunicationMappings != null && topExecutable.CommunicationMappings.Any())
                    {
                        supervisionExecutable.CommunicationMappings = new List<SupervisionCommunicationMapping>();
                        foreach (var commMap in topExecutable.CommunicationMappings)
                        {
                            // Only mappings whose exact runtime type is
                            // IoDeviceCommunicationMapping produce supervision rows; all other
                            // mapping types are skipped.
                            if (commMap.GetType().Equals(typeof(IoDeviceCommunicationMapping)))
                            {
                                SupervisionCommunicationMapping suprCommMap = new SupervisionCommunicationMapping();
                                suprCommMap.IODevice = commMap.Client?.ClientResourceIdentifier;
                                // The server is cast to PhysicalResource, so another server type
                                // throws; the chain gives null when Parent or RootEntity is
                                // missing.
                                suprCommMap.TopologicalEntity = ((PhysicalResource)commMap.Server)?.Parent?.RootEntity?.Identifier;
                                var ioCommMap = commMap as IoDeviceCommunicationMapping;
                                var rootEntity = ((PhysicalResource)commMap.Server)?.Parent?.RootEntity;
                                // When the root entity is a StationNode with more than one secured
                                // service handler, the target address is added in brackets to the
                                // data server name, e.g. "D1 [A2]".
                                if (rootEntity != null && rootEntity is StationNode && ((rootEntity as StationNode).ServiceHandlers.OfType<ISecuredServiceHandler>()).Count() > 1)
                                {
                                    suprCommMap.DataServer = ((PhysicalResource)commMap.Server)?.Parent?.Identifier + " [" + ioCommMap.TargetAddress + "]";
                                }
                                else
                                {
                                    suprCommMap.DataServer = ((PhysicalResource)commMap.Server)?.Parent?.Identifier;
                                }

                                // Null when the server is not an IoDeviceServer.
                                suprCommMap.ModbusUnitID = (commMap.Server as IoDeviceServer)?.UnitId;
                                supervisionExecutable.CommunicationMappings.Add(suprCommMap);
                            }
                        }
                    }

                    if (topExecutable.ServiceMappings != null && topExecutable.ServiceMappings.Any())
                    {
                        supervisionExecutable.ServiceMappings = new List<SupervisionServiceMapping>();
                        foreach (ServiceMapping map in topExecutable.ServiceMappings)
                        {
                            SupervisionServiceMapping suprServiceMapping = new SupervisionServiceMapping();
                            suprServiceMapping.Service = map.PeService.Identifier;
                            // Unlike the control report, the supervision engine name never carries
                            // a handler suffix.
                            suprServiceMapping.Engine = ((ITopologyEntity)map.Engine).Identifier;
                            supervisionExecutable.ServiceMappings.Add(suprServiceMapping);
                        }
                    }

                    listOfSupervisionExecutables.Add(supervisionExecutable);
                }
            }

            return listOfSupervisionExecutables;
        }
    }
}
