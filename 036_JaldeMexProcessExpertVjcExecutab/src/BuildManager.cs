/*
 * Prepares an executable's content and DBF tables, compiles them on a remote VM and turns the
 * outcome into a BuildResult. The constructor locks the content stores and service mappings. Build
 * runs an incremental pass: it copies changed generated files, lists the changed tables in the
 * changes DBF and can hand row-level changes of pgdynobj.dbf and variable.dbf to the VM. BuildAll
 * copies every generated file, stages the netaddr and param tables and lets each service generate
 * its own updates. Both paths apply a VjcBulkUpdate before CompileProject, which adds OFS output
 * on rebuilds and throws BuildException on reported errors. The modifiedTables list is cleared at
 * the start of each build and filled only while Build copies files.
 */
namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Core;
    using Data;
    using ProcessExpert.Executable;
    using ProcessExpert.Executable.Commands;
    using ExecutableBaseContract;
    using FoundationEssentials;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using FoundationUtils.Configuration;
    using OfsGenerator;
    using OPCCommon;
    using Repository;
    using ProcessExpert.Repository.VmCommands;
    using Topology;
    using Vjc.Project;
    using Vjc.Project.Helpers;
    using Vjc.Project.Source.Helpers;
    using Vjc.Tools;
    using Vjc.Tools.Dbf;
    using VmEssentials.Commands;
    using Connector = Vjc.Connector;
    using VjcProject = Vjc.Tools.VjcProject;

    /// <summary>
    /// Handles the Build operations.
    /// </summary>
    internal class BuildManager
    {
        /// <summary>
        /// The executable.
        /// </summary>
        private readonly VjcExecutable executable;

        /// <summary>
        /// The tool slot.
        /// </summary>
        private readonly ToolSlotManager.ToolSlot tool;

        /// <summary>The timer</summary>
        private readonly StopwatchLogger timer;

        /// <summary>List of modified content.</summary>
        private List<Connector.VmCommands.ModifiedDbfContentInformation> modifiedTables;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildManager"/> class.
        /// </summary>
        /// <param name="executable">The executable.</param>
        /// <param name="toolSlot">The tool slot.</param>
        /// <param name="stopwatch">The stop watch to use for time measuring</param>
        internal BuildManager(VjcExecutable executable, ToolSlotManager.ToolSlot toolSlot, StopwatchLogger stopwatch)
        {
            // Each content store is locked with its own identifier, while each service mapping
            // below is locked with the executable's identifier; all locks are taken as soon as the
            // manager exists, before either build method can run.
            this.executable = executable;
            this.executable.Content.LockForModification(this.executable.Content.Identifier);
            this.executable.OfsContent.LockForModification(this.executable.OfsContent.Identifier);
            this.executable.Project.Generated.LockForModification(this.executable.Project.Generated.Identifier);
            foreach (ServiceMapping serviceMapping in this.executable.ServiceMappings)
            {
                serviceMapping.LockForModification(this.executable.Identifier);
            }

            this.tool = toolSlot;
            this.timer = stopwatch;
            // Starts empty; Build and BuildAll clear it again, so one instance can run several
            // builds without carrying rows over.
            this.modifiedTables = new List<Connector.VmCommands.ModifiedDbfContentInformation>();
        }

        /// <summary>
        /// Builds the executable
        /// </summary>
        /// <returns>The result of the build process</returns>
        internal BuildResult Build()
        {
            // The flag is set only when the sole record written to the changes table names
            // UIMessag. In that case compilation and the supervision update are skipped, and the
            // result stays a success.
            bool isUIMessageFileModified = false;
            BuildResult result = new BuildResult { IsSuccess = true };
            this.modifiedTables.Clear();
            // Page values are captured before UpdateExecutableContent runs; they become the KEY
            // values of the change rows written for page-related tables.
            List<string> changedPages = this.executable.ModifiedPages.Values.ToList();

            // Must run after modifiedTables is cleared, because copying pgdynobj.dbf or
            // variable.dbf here may refill it with the row-level changes that CompileProject later
            // sends.
            this.UpdateExecutableContent();
            this.timer.Elapsed("Content setup with {0} files modified, {1} files deleted.", this.executable.ModifiedFiles.Count, this.executable.DeletedFiles.Count);

            VjcBulkUpdate updates = new VjcBulkUpdate(false, this.executable.Content, false);
            UpdateTable updateTable = updates.GetUpdateTable("changes");
            // The changes table is emptied in the directory that holds changes.DBF and then
            // re-added to the content from that path, so the rows added below replace the earlier
            // list rather than extend it.
            var dir = this.executable.Content.GetFile("changes.DBF");
            var proj = new VjcProject(dir.DirectoryName, ProjectState.ModifiedLocal);
            proj.DeleteAllRows(new List<UpdateTable> { updateTable });
            this.executable.Content.AddFile("changes.DBF", Path.Combine(dir.DirectoryName, "changes.DBF"));
            var pageRelatedFiles = PageManagement.GetPageDbfFileNames().ToList();

            // Adds one row per changed DBF, or one row per changed page for page-related tables;
            // nothing is written until ApplyChanges runs.
            this.AddRecordsToDbf(changedPages, updateTable, pageRelatedFiles);
            NotificationHelper.SendNotification("Build", this.executable.EntityFullPath, "Processed mapping(s)", this.executable.EntityType, false);
            updates.ApplyChanges();
            this.timer.Elapsed("Apply executable information (DBF modifications)");
            // The SelectMany keeps each record dictionary with a NAME entry equal to UIMessag, and
            // Any is true once such a dictionary exists. A single record such as NAME UIMessag,
            // RECORD_NO 0, SOCOID _socomapped_ skips compilation; a second record of any kind
            // makes the build compile.
            if (updateTable.UpdateRecords.Count == 1)
            {
                if (updateTable.UpdateRecords.SelectMany(records => records.Where(record => record.Key == "NAME" && record.Value == "UIMessag"), (records, record) => records).Any(records => records.Any()))
                {
                    isUIMessageFileModified = true;
                }                
            }

            if (!isUIMessageFileModified)
            {
                // Long-operation auditing is disabled before the compile, and
                // UpdateSuperVisionService(false) runs only after CompileProject returns without
                // throwing.
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                NotificationHelper.SendNotification("Build", this.executable.EntityFullPath, "Compiling the Project...", this.executable.EntityType, false);
                this.CompileProject(result);
                NotificationHelper.SendNotification("Build", this.executable.EntityFullPath, "Project compiled successfully", this.executable.EntityType, false);
                this.executable.UpdateSuperVisionService(false);
            }

            return result;
        }

        /// <summary>
        /// Adds the records to DBF.
        /// </summary>
        /// <param name="changedPages">The changed pages.</param>
        /// <param name="updateTable">The update table.</param>
        /// <param name="pageRelatedFiles">The page related files.</param>
        private void AddRecordsToDbf(List<string> changedPages, UpdateTable updateTable, List<string> pageRelatedFiles)
        {
            // Only files with a .DBF extension, in any case, are considered, and each contributes
            // its name without the extension. A table named exactly changes (case-sensitive) or
            // one missing from pageRelatedFiles gets a single row with RECORD_NO 0. A page-related
            // table gets one row per changed page, with the page as KEY, so it adds nothing when
            // no page changed. For example, a modified alarm.DBF outside the page list adds one
            // row, and a page-related table with pages P1 and P2 adds two.
            foreach (var file in
                this.executable.ModifiedFiles.Where(file => string.Equals(Path.GetExtension(file), ".DBF", StringComparison.OrdinalIgnoreCase))
                .Select(Path.GetFileNameWithoutExtension))
            {
                var tableName = file;

                if (tableName.Equals("changes") || !pageRelatedFiles.Contains(
                    tableName + ".DBF",
                    StringComparer.OrdinalIgnoreCase))
                {
                    Dictionary<string, string> recordsToAdd = new Dictionary<string, string>();
                    recordsToAdd.Add("NAME", tableName);
                    recordsToAdd.Add("RECORD_NO", "0");
                    recordsToAdd.Add("SOCOID", "_socomapped_");
                    updateTable.UpdateRecords.Add(recordsToAdd);
                }
                else
                {
                    foreach (var modifiedPage in changedPages.Select(modifiedPage => new Dictionary<string, string>()
                    {
                        {"NAME", tableName},
                        {"KEY", modifiedPage},
                        {"RECORD_NO", "0"},
                        {"SOCOID", "_socomapped_"}
                    }))
                    {
                        updateTable.UpdateRecords.Add(modifiedPage);
                    }
                }
            }
        }

        /// <summary>
        /// Collects, across every IoServer mapped to this executable, the identifiers of devices
        /// that lack a communication mapping and reports them as one warning. Each identifier is
        /// followed by two spaces, so devices Dev1 and Dev2 give "Dev1  Dev2  ", which is trimmed
        /// for the notification. Any hit sets CompletedWithWarnings but does not fail the build.
        /// </summary>
        private void CheckForCommunicationMappings(BuildResult buildResult)
        {
            StringBuilder communicationMapping = new StringBuilder();
            foreach (ServiceMapping servicemap in this.executable.ServiceMappings.Where(servicemapping => servicemapping.PeService is IoServer))
            {
                foreach (IoDevice ioDevice in (servicemap.PeService as IoServer).IoDevices)
                {
                    this.UpdateWarningMessagesList(communicationMapping, ioDevice);
                }
            }

            if (!string.IsNullOrEmpty(communicationMapping.ToString()) && communicationMapping.ToString().Length > 1)
            {
                buildResult.AddWarningMessages(new List<string> { Environment.NewLine, "OFS configuration not generated. Communication mapping for following IODevices missing : ", communicationMapping.ToString() });
                buildResult.CompletedWithWarnings = true;
                NotificationHelper.SendNotification("BuildAll", this.executable.EntityFullPath, communicationMapping.ToString().Trim(), this.executable.EntityType);
            }
        }

        /// <summary>
        /// Cicode and disk devices are never listed. Any other device is listed when no entry in
        /// CommunicationMappings has it as Client, compared with ==.
        /// </summary>
        private void UpdateWarningMessagesList(StringBuilder warningMessages, IoDevice ioDevice)
        {
            if (!(ioDevice is CicodeIoDevice) && !(ioDevice is DiskIoDevice))
            {
                if (!this.executable.CommunicationMappings.Any(x => x.Client == ioDevice))
                {
                    warningMessages.Append(ioDevice.Identifier);
                    warningMessages.Append("  ");
                }
            }
        }

        /// <summary>
        /// Build all pages and data facets.
        /// </summary>
        /// <returns>The build result.</returns>
        internal BuildResult BuildAll()
        {
            // Unlike Build, this path never calls UpdateExecutableContent, so modifiedTables stays
            // empty and CompileProject sends no row-level table changes from here.
            BuildResult result = new BuildResult { IsSuccess = true };
            this.modifiedTables.Clear();
            // Every generated file and then every messaging file is copied into the content; each
            // stream is disposed after AddFile returns.
            foreach (var file in this.executable.Project.Generated.Files)
            {
                using (var stream = this.executable.Project.Generated.GetStream(file))
                {
                    this.executable.Content.AddFile(file, stream);
                }
            }

            foreach (StreamInfo stream in VjcProject.EnumerateMessagingFiles())
            {
                using (stream.Stream)
                {
                    this.executable.Content.AddFile(stream.Name, stream.Stream);
                }
            }

            // A signature failure is only traced, so the build goes on without the signature.
            this.AddExecutableSignatureToContent();
            this.timer.Elapsed("Content setup");
            // Mapping rows and param rows are staged on the same bulk update and written together
            // by ApplyChanges before compiling.
            VjcBulkUpdate updates = new VjcBulkUpdate(false, this.executable.Content, false);
            this.BuildMappingInformation(updates);
            NotificationHelper.SendNotification("BuildAll", this.executable.EntityFullPath, "Processed mapping(s)", this.executable.EntityType, false);
            this.UpdateExecutableInformation(updates);
            updates.ApplyChanges();
            this.timer.Elapsed("Apply executable information (DBF modifications)");
            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
            NotificationHelper.SendNotification("BuildAll", this.executable.EntityFullPath, "Compiling the Project...", this.executable.EntityType, false);
            this.CompileProject(result);
            NotificationHelper.SendNotification("BuildAll", this.executable.EntityFullPath, "Project compiled successfully", this.executable.EntityType, false);
            // Communication mapping warnings are added only after a compile that did not throw.
            this.CheckForCommunicationMappings(result);
            this.executable.UpdateSuperVisionService(true);

            return result;
        }

        /// <summary>
        /// Adds the executable signature to content.
        /// </summary>
        private void AddExecutableSignatureToContent()
        {
            try
            {
                // A temporary file with a fresh GUID name holds the executable GUID as text. It is
                // added to the content under the name Executable_Signature.xml and deleted once
                // AddFile returns. Any exception, including one from the delete, is caught and
                // traced, so it never stops the build.
                string signatureFile = Guid.NewGuid().ToString() + ".txt";
                File.WriteAllText(Path.Combine(FoundationUtils.Configuration.Folders.Temporary, signatureFile), this.executable.ExecutableGuid.ToString());
                this.executable.Content.AddFile("Executable_Signature.xml", Path.Combine(FoundationUtils.Configuration.Folders.Temporary, signatureFile));
                File.Delete(Path.Combine(FoundationUtils.Configuration.Folders.Temporary, signatureFile));
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Citect- Exception occured while adding the signature to the content. " + exception.Message);
            }
        }

        /// <summary>
        /// Update the Executable instance recordset with execution domain informations
        /// </summary>
        /// <param name="updates">The instance of the executable DBF file.</param>
        private void UpdateExecutableInformation(VjcBulkUpdate updates)
        {
            // Only the ExecDomain and ExecutableId rows of the param table are staged here.
            this.AddExecutionDomain(updates, this.executable.ExecutionDomain);
        }

        /// <summary>
        /// The tables to modifed are determined
        /// </summary>
        private void BuildMappingInformation(VjcBulkUpdate updates)
        {
            NotificationHelper.SendNotification(
                "BuildAll", 
                this.executable.EntityFullPath, 
                "Building the mapping information...", 
                this.executable.EntityType, 
                false);

            // networkAddresses and computerNames are parallel lists filled together by
            // GetIpAddressAndComputerName. Index i of one belongs to index i of the other, which
            // the BuildNetworkInfo loop below relies on.
            List<string> networkAddresses = new List<string>();
            List<string> computerNames = new List<string>();
            // Starts as every service of the project. Mapped services are removed in the first
            // loop, leaving the unmapped ones for the second loop.
            var extraVjcServices = executable.Project.Services.ToList();

            // update network address also
            UpdateTable updateTable = updates.GetUpdateTable("netaddr");

            // Computed once and assigned to every IoServer service below, so all of them share the
            // same list.
            var ioDeviceInfoHodlders = this.GetNuaBasedIodevices();

            // now call the service assignment and add the address
            //// For every ServiceMapping update the  NETADDR table with the Ipaddress
            foreach (ServiceMapping mapping in this.executable.ServiceMappings)
            {
                // The cast throws InvalidCastException if a mapped service is not a VjcService;
                // the engine is cast to StationNode the same way to read its port.
                VjcService service = (VjcService)mapping.PeService;
                // nodeInfo is the comma-separated list of generated address names, for example
                // A10_0_0_1,A10_0_0_2. It is passed to Generate even when an IoServer's IpAddress
                // is replaced below.
                string nodeInfo = GetIpAddressAndComputerName(mapping.Engine, networkAddresses, computerNames);
                service.IsModified = true;
                service.IsFromBuild = true;
                service.IpAddress = nodeInfo;
                service.TcpListeningPort = ((StationNode)mapping.Engine).TcpListeningPort.ToString();

                if (service is IoServer)
                {
                    ((IoServer)service).IoDeviceInformationHolder = ioDeviceInfoHodlders;
                    var communicationModule = mapping.Engine.CommunicationModules.Keys.FirstOrDefault(x => !string.IsNullOrEmpty(x.Address));
                    if (communicationModule != null)
                    {
                        service.IpAddress = communicationModule.Address;
                    }
                }

                // Now update the each service mapping information withe there respective  VJC netaddr information
                // this information decides the each service mapping , which engine it is mapped to.
                service.Generate(updates, nodeInfo);
                NotificationHelper.SendNotification(
                        "BuildAll",
                        this.executable.EntityFullPath,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Generating mapping of service {0} to {1} ",
                            mapping.PeService.Identifier,
                            mapping.Engine.Identifier,
                            this.executable.EntityType));

                // Each mapped service's key, and later each unmapped one's, is queued for deletion
                // in the netaddr table, next to the network rows added as updates.
                extraVjcServices.Remove(service);
                updateTable.DeleteRecords.Add(service.Key.ToString(CultureInfo.InvariantCulture));
            }

            // Services left without a mapping still generate their updates, with an empty node
            // string in place of an address list.
            foreach (VjcService service in extraVjcServices.OfType<VjcService>())
            {
                NotificationHelper.SendNotification(
                       "BuildAll",
                       this.executable.EntityFullPath,
                       string.Format(
                           CultureInfo.InvariantCulture,
                           "Generating mapping of service {0} to Not Assigned", 
                           service.Identifier),
                           this.executable.EntityType,
                           false);

                service.IsModified = true;
                service.Generate(updates, string.Empty);
                updateTable.DeleteRecords.Add(service.Key.ToString(CultureInfo.InvariantCulture));
            }

            // now based on the each address , update the network table with number of node
            // Assumption : For each node, there will be only one networkaddress created
            // even under same address, there may be any multiple nodes
            int i = 0;
            // Writes one netaddr row per distinct address. computerNames.ElementAt(i) gives the
            // computer of the first engine that reported that address.
            foreach (string netAddress in networkAddresses)
            {
                NotificationHelper.SendNotification(
                    "BuildAll", 
                    this.executable.EntityFullPath, 
                    "Building the network information for " + netAddress, 
                    this.executable.EntityType, 
                    false);
                BuildNetworkInfo(updateTable, netAddress, computerNames.ElementAt(i));
                i++;
            }

            // The _socodef_ key is queued for deletion after all service keys.
            updateTable.DeleteRecords.Add("_socodef_");
        }

        /// <summary>
        /// Builds one IoDeviceInformationHolder for each IoDeviceCommunicationMapping whose client
        /// is an IoDevice that supports the NUA protocol; the list is empty when there are none.
        /// </summary>
        private List<IoDeviceInformationHolder> GetNuaBasedIodevices()
        {
            List<IoDeviceInformationHolder> ioDeviceInfoHodlder = new List<IoDeviceInformationHolder>();
            IEnumerable<IoDeviceCommunicationMapping> communicationMappings = this.executable.CommunicationMappings.OfType<IoDeviceCommunicationMapping>().Where(
                 x => x.Client is IoDevice && (x.Client as IoDevice).IsSupportingNuaProtocol());

            foreach (var ioDevice in communicationMappings)
            {
                ioDeviceInfoHodlder.Add(GetNUAModuleDetails(ioDevice));
            }

            return ioDeviceInfoHodlder;
        }

        /// <summary>
        /// Get IpAddress And ComputerName
        /// </summary>
        /// <param name="stationNode">staton node infromation</param>
        /// <param name="networkAddresses">the network  ids</param>
        /// <param name="computerNames">the computer names</param>        
        private static string GetIpAddressAndComputerName(IEngine stationNode, IList<string> networkAddresses, IList<string> computerNames)
        {
            StringBuilder ipaddress = new StringBuilder();
            foreach (var node in stationNode.CommunicationModules.Keys)
            {
                if (!string.IsNullOrEmpty(node.Address))
                {
                    ipaddress.Append(GenerateAddressName(node.Address));
                    ipaddress.Append(',');
                    if (!networkAddresses.Contains(node.Address))
                    {
                        networkAddresses.Add(node.Address);
                        computerNames.Add(((StationNode)stationNode).ComputerName);
                    }
                }
            }

            string ipAddress = ipaddress.ToString();
            // With no addressed modules the result is an empty string. The guard is needed because
            // LastIndexOf would return -1 and Remove would throw.
            if (!string.IsNullOrEmpty(ipAddress))
            {
                ipAddress = ipAddress.Remove(ipAddress.LastIndexOf(','));
            }

            return ipAddress;
        }

        /// <summary>
        /// updates the network information table in vjc
        /// </summary>
        /// <param name="updateTable">The network update dbf.</param>
        /// <param name="address">the address</param>
        /// <param name="computerName">the computer number</param>
        private static void BuildNetworkInfo(UpdateTable updateTable, string address, string computerName)
        {
            Dictionary<string, string> recordsToAdd = new Dictionary<string, string>();
            recordsToAdd.Add("NAME", GenerateAddressName(address));
            recordsToAdd.Add("Address", address);
            recordsToAdd.Add("COMPUTER", computerName);
            recordsToAdd.Add("SOCOID", "_socomapped_");
            updateTable.UpdateRecords.Add(recordsToAdd);
        }

        /// <summary>
        /// Stages rows in the param table under section _PSX: ExecDomain only when the domain is
        /// non-empty, and ExecutableId always, formatted with the invariant culture.
        /// </summary>
        private void AddExecutionDomain(VjcBulkUpdate updates, string execDomain)
        {
            UpdateTable updateTable = updates.GetUpdateTable("param");

            if (!string.IsNullOrEmpty(execDomain))
            {
                updateTable.UpdateRecords.Add(new Dictionary<string, string>() { { "SECTION", "_PSX" }, { "NAME", "ExecDomain" }, { "DATA", execDomain }, { "COMMENT", "PSX Generated, don't change" }, { "SOCOID", "_socomapped_" } });
            }

            updateTable.UpdateRecords.Add(new Dictionary<string, string>() { { "SECTION", "_PSX" }, { "NAME", "ExecutableId" }, { "DATA", this.executable.Key.ToString(CultureInfo.InvariantCulture) }, { "COMMENT", "PSX Generated, don't change" }, { "SOCOID", "_socomapped_" } });
        }

        /// <summary>
        /// Generate address name from ip address by replacing the dot with underscore and adding an A in the beginning
        /// </summary>
        /// <param name="ipAddress">The ip address received from the mapping</param>
        /// <returns>The generated name with the prefix added</returns>
        private static string GenerateAddressName(string ipAddress)
        {
            return "A" + ipAddress.Replace('.', '_');
        }

        /// <summary>
        /// Used to build Ofs Configuration 
        /// </summary>
        /// <returns>Error messages. </returns> 
        private IEnumerable<string> BuildOfsConfiguration()
        {
            // Runs only after a successful rebuild. It groups OFS-capable device mappings by
            // engine, generates files per engine into the temporary folder and adds them to
            // OfsContent.
            OfsGenerator.OfsGenerator ofsGenerator = new OfsGenerator.OfsGenerator();

            // Modbus optimisation is on only if no mapped device's tag container has
            // OptimizeModbusValue Off. With no IoDeviceCommunicationMapping at all, All returns
            // true.
            bool optimize = this.executable.CommunicationMappings.OfType<IoDeviceCommunicationMapping>().Select(ioDeviceCommunicationMapping => ioDeviceCommunicationMapping.Client).Cast<IoDevice>().Select(
                ioDevice =>  ioDevice.TagContainer).All(tagContainer => tagContainer.OptimizeModbusValue != "Off");
            ofsGenerator.OptimizeModbusSelection = optimize;

            Dictionary<string, List<DeviceInfo>> stationNodeDict = new Dictionary<string, List<DeviceInfo>>();
            // Only mappings whose tag container uses the OFSOPC or OPCUA protocol, in any case,
            // are passed on; UpdateStationNodeDictionary applies further filters.
            foreach (var communicationMapping in this.executable.CommunicationMappings)
            {
                var ioDevice = (IoDevice)communicationMapping.Client;
                var tagContainer = ioDevice.TagContainer;
                if (tagContainer != null && (tagContainer.Protocol.Equals("OFSOPC", StringComparison.OrdinalIgnoreCase) || tagContainer.Protocol.Equals("OPCUA", StringComparison.OrdinalIgnoreCase)))
                {
                    var ioMapping = communicationMapping as IoDeviceCommunicationMapping;
                    this.UpdateStationNodeDictionary(stationNodeDict, ioMapping);
                }
            }

            var ofsGenerateAndWriteErrors = new List<string>();
            // A node whose generation reports any error contributes only its errors and none of
            // its files. Other nodes still add theirs, so OfsContent can be partly updated when
            // errors are returned.
            foreach (var nodeMapping in stationNodeDict.Keys)
            {
                var filePathList = new List<FileInfo>();
                var errors = ofsGenerator.Generate(nodeMapping, stationNodeDict[nodeMapping], FoundationUtils.Configuration.Folders.Temporary, out filePathList);
                if (errors.Any())
                {
                    ofsGenerateAndWriteErrors.AddRange(errors);
                }
                else
                {
                    foreach (FileInfo file in filePathList)
                    {
                        this.executable.OfsContent.AddFile(file.Name, file.FullName);
                    }
                }
            }

            return ofsGenerateAndWriteErrors;
        }

        /// <summary>
        /// Updates the station node dictionary.
        /// </summary>
        /// <param name="stationNodeDict">Station node dictionary.</param>
        /// <param name="ioDeviceCommunicationMapping">I/O device communication mapping.</param>
        private void UpdateStationNodeDictionary(Dictionary<string, List<DeviceInfo>> stationNodeDict, IoDeviceCommunicationMapping ioDeviceCommunicationMapping)
        {
            // A null mapping, a Cicode or disk device, a missing tag container or an address
            // generator that needs no OFS file leaves the dictionary unchanged.
            string nodeIdentifier = string.Empty;
            if (null != ioDeviceCommunicationMapping)
            {
                var ioDevice = (IoDevice)ioDeviceCommunicationMapping.Client;

                if ((!(ioDevice is CicodeIoDevice)) && (!(ioDevice is DiskIoDevice)))
                {
                    var tagContainer = ioDevice.TagContainer;
                    if (tagContainer != null && tagContainer.AddressGenerator.IsOfsFileGenerationRequired())
                    {
                        IoServer ioServer = ioDevice.Parent;

                        // The node key is the key of the engine of the first IoServer mapping
                        // whose identifier matches the device's parent. First throws
                        // InvalidOperationException when no such mapping exists.
                        var engine = this.executable.ServiceMappings.Where(servicemapping => servicemapping.PeService is IoServer && servicemapping.PeService.Identifier == ioServer.Identifier).Select(servicemapping => servicemapping.Engine).First();

                        nodeIdentifier = engine.Key.ToString(CultureInfo.InvariantCulture);
                        var server = ioDeviceCommunicationMapping.Server as ServerResource;

                        // The node entry is created before the server check. A node can therefore
                        // reach OfsGenerator.Generate with an empty device list when its mapping's
                        // server is not a ServerResource.
                        if (!stationNodeDict.ContainsKey(nodeIdentifier))
                        {
                            stationNodeDict.Add(nodeIdentifier, new List<DeviceInfo>());
                        }

                        if (null != server)
                        {
                            string ofsExtension = ConstructOfsExtension(ioDeviceCommunicationMapping.UnitId, tagContainer.OfsExtension);

                            var addressPrimaryA = this.GetDeviceAddressA(ioDeviceCommunicationMapping);
                            var addressSecondaryA = this.GetDeviceAddressB(ioDeviceCommunicationMapping);
                            var deviceInfo = new DeviceInfo
                                                 {
                                                     DeviceName = ioDevice.TagContainer.AddressGenerator.GetIodeviceAddressForOfsGeneration(ioDevice),
                                                     IpAddress = addressPrimaryA,
                                                     OfsExtension = ofsExtension,
                                                     IpAddressB = addressSecondaryA,
                                                     ProtocolType = tagContainer.Protocol,
                                                     TcpListeningPort = ((StationNode)engine).TcpListeningPort.ToString()
                                                 };

                            if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationMapping.TargetAddress) && ioDeviceCommunicationMapping.TargetAddress.Split(':').Count() > 1)
                            {
                                deviceInfo.IpAddress += ":" + ioDeviceCommunicationMapping.TargetAddress.Split(':')[1];
                            }

                            if (!string.IsNullOrWhiteSpace(ioDeviceCommunicationMapping.TargetAddressB) && ioDeviceCommunicationMapping.TargetAddressB.Split(':').Count() > 1)
                            {
                                deviceInfo.IpAddressB += ":" + ioDeviceCommunicationMapping.TargetAddressB.Split(':')[1];
                            }

                            stationNodeDict[nodeIdentifier].Add(deviceInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the secondary server's IP through GetIpAddressForPhysicalResource; the result
        /// is empty when the mapping or its SecondaryServer is null.
        /// </summary>
        private string GetDeviceAddressB(IoDeviceCommunicationMapping ioDeviceCommunicationMapping)
        {
            string secondaryIPAddress = string.Empty;

            if (null != ioDeviceCommunicationMapping && null != ioDeviceCommunicationMapping.SecondaryServer)
            {
                string serverResourceidentifier = ((PhysicalResource)ioDeviceCommunicationMapping.SecondaryServer).Parent.Identifier;
                secondaryIPAddress = this.GetIpAddressForPhysicalResource(ioDeviceCommunicationMapping.SecondaryServer, serverResourceidentifier);
            }

            return secondaryIPAddress;
        }

        /// <summary>
        /// Fills the key, IP and port for one NUA device. The port defaults to 4840 and is replaced
        /// by GetTcpListeningPort when the server is a ServerResource whose parent implements
        /// INuaModuleSupport. With a null mapping or server, the holder is returned without these
        /// values set.
        /// </summary>
        private IoDeviceInformationHolder GetNUAModuleDetails(IoDeviceCommunicationMapping ioDeviceCommunicationMapping)
        {
            IoDeviceInformationHolder ioDeviceInformationHolder = new IoDeviceInformationHolder();
            if (null != ioDeviceCommunicationMapping && null != ioDeviceCommunicationMapping.Server)
            {
                ioDeviceInformationHolder.IoDeviceEntityKey = ioDeviceCommunicationMapping.Client.Key;
                string serverResourceidentifier = ((PhysicalResource)ioDeviceCommunicationMapping.Server).Parent.Identifier;
                ioDeviceInformationHolder.IoDeviceIpAddress = this.GetIpAddressForPhysicalResource(ioDeviceCommunicationMapping.Server, serverResourceidentifier);
                ioDeviceInformationHolder.IoDeviceTcpListeningPort = "4840";
                if (ioDeviceCommunicationMapping.Server is ServerResource && (ioDeviceCommunicationMapping.Server as ServerResource).Parent is INuaModuleSupport)
                {
                    ioDeviceInformationHolder.IoDeviceTcpListeningPort = ((((ioDeviceCommunicationMapping.Server as ServerResource)).Parent) as INuaModuleSupport).GetTcpListeningPort().ToString();
                }
            }

            return ioDeviceInformationHolder;
        }

        /// <summary>
        /// Primary counterpart of GetDeviceAddressB, using Server; the result is empty when the
        /// mapping or Server is null.
        /// </summary>
        private string GetDeviceAddressA(IoDeviceCommunicationMapping ioDeviceCommunicationMapping)
        {
            string primaryIPAddress = string.Empty;
            if (null != ioDeviceCommunicationMapping && null != ioDeviceCommunicationMapping.Server)
            {
                string serverResourceidentifier = ((PhysicalResource)ioDeviceCommunicationMapping.Server).Parent.Identifier;
                primaryIPAddress = this.GetIpAddressForPhysicalResource(ioDeviceCommunicationMapping.Server, serverResourceidentifier);
            }

            return primaryIPAddress;
        }

        /// <summary>
        /// For a ServerResource, searches the built-in communication sockets of its parent device
        /// for the first socket whose parent identifier equals serverResourceidentifier, and
        /// returns that socket's address. Any other server type, or no matching socket, gives an
        /// empty string.
        /// </summary>
        private string GetIpAddressForPhysicalResource(ICommunicationMappingServer server, string serverResourceidentifier)
        {
            string ioDeviceA = string.Empty;

            var serverResource = server as ServerResource;
            if (null != serverResource)
            {
                var inode = ((serverResource as PhysicalResource).Parent as Device).BuiltInCommunicationSockets.Where(x => x.Parent.Identifier.Equals(serverResourceidentifier)).FirstOrDefault();
              
                if (null != inode)
                {
                    ioDeviceA = inode.Address;
                }
                else
                {
                    ioDeviceA = string.Empty;
                }
            }

            return ioDeviceA;
        }

        /// <summary>
        /// The unit ID is used only when an extension exists. No extension gives /U whatever the
        /// unit ID. Extension /X with unit ID 3 gives ;3/X, and extension /X with no unit ID gives
        /// /X.
        /// </summary>
        private static string ConstructOfsExtension(string unitId, string ofsExtension)
        {
            string ofsSuffix = "/U";
            if (!string.IsNullOrEmpty(ofsExtension))
            {
                ofsSuffix = ofsExtension;

                // suffix addition for unit Id
                if (!string.IsNullOrEmpty(unitId))
                {
                    ofsSuffix = ";" + unitId + ofsSuffix;
                }
            }

            return ofsSuffix;
        }

        /// <summary>
        /// Compile the Project on the remote VM and perform data exchange
        /// </summary>
        /// <param name="buildResult">The result instance of the build operation</param>
        private void CompileProject(BuildResult buildResult)
        {
            // The VM project name joins the project and executable identifiers, so Plant and Exec1
            // give Plant_Exec1.
            string projectName = this.executable.Project.Identifier + "_" + this.executable.Identifier;
            // While the command runs, errors come back as results instead of being raised; the
            // flag is set back to true after Execute returns.
            this.tool.RaiseExceptionOnError = false;
            // A rebuild turns off incremental mode, and it is the only case that generates OFS
            // configuration after a successful compile.
            var compile = new Connector.VmCommands.CompileProject { IsIncrementalBuild = !this.executable.Rebuild };
            compile.Content = this.executable.Content;
            compile.ProjectName = projectName;
            string deploymentInfo;
            compile.IsProjectDeployed = this.executable.IsDeployedAlready(out deploymentInfo);

            compile.ProjectDescription = this.executable.Description;
            compile.Includes = this.executable.Project.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList();
            var command = compile as ToolCommandBase;
            // Row-level table changes are sent only on an incremental build for which Build
            // recorded some. The same retain list is set as ExcludedFiles, RetainFilesInVm and
            // ExcludeFilesFromVmToServer.
            if (!this.executable.Rebuild && this.modifiedTables.Any())
            {
                var files = this.GetModifiedFilesToRetain();
                compile.ModifiedTables = this.modifiedTables;
                compile.ExcludedFiles = new FilterMultipleFiles(files);
                compile.RetainFilesInVm = files;
                compile.ExcludeFilesFromVmToServer = files;
            }

            var result = this.tool.Execute(command);
            this.timer.Elapsed("Compile executed on VM");
            this.tool.RaiseExceptionOnError = true;

            // A CompileProjectResult is processed even when HasSucceeded is false, and its error
            // records, if any, end in the BuildException below. Any other result type becomes a
            // BuildException with one of two messages.
            if (result is Connector.VmCommands.CompileProjectResult)
            {
                var compileProject = (Connector.VmCommands.CompileProjectResult)result;
                if (compileProject.HasSucceeded && this.executable.Rebuild)
                {
                    var errorMessages = this.BuildOfsConfiguration();
                    buildResult.AddErrorMessages(errorMessages.ToList());
                }

                AddCompilationMessages(buildResult, compileProject);
                this.timer.Elapsed("Built OFS config and processed compile errors");

                // Errors from OFS generation and from the compiler are both in the summary here.
                // Any of them stops the build before the file lists are merged.
                if (buildResult.Summary.ErrorMessages.Any())
                {
                    throw new BuildException("Build is Unsuccessful", buildResult.Summary);
                }

                // Update the executable _content with deleted/modified files

                if (compileProject.ModifiedFiles != null && compileProject.DeletedFiles != null)
                {
                    // Files reported by the VM are added to the executable's lists only when
                    // absent, compared without case. Both lists must be non-null for either to be
                    // merged.
                    this.executable.ModifiedFiles.AddRange(compileProject.ModifiedFiles.Except(this.executable.ModifiedFiles, StringComparer.OrdinalIgnoreCase));
                    this.executable.DeletedFiles.AddRange(compileProject.DeletedFiles.Except(this.executable.DeletedFiles, StringComparer.OrdinalIgnoreCase));
                }
            }
            else if (result is AccessContentResult && !result.HasSucceeded && result.Error != null && result.Error.Contains("Unable to perform the action in the Participant. Please contact JaldeMex support."))
            {
                throw new BuildException("Unable to perform the action in the Participant. Please contact JaldeMex support.");
            }
            else
            {
                throw new BuildException("Unable to compile Supervision Project. Either connection to server is lost or valid entity certificate for VM is not found.");
            }
        }

        /// <summary>
        /// Names the tables the VM should keep and patch row by row. variable.dbf is named for 1 to
        /// 30 modified data facets, and pgdynobj.dbf for modified or deleted pages when
        /// ModifiedPageCount is at most 5. The upper limits match the ones GetModifiedContent uses
        /// when it records the rows.
        /// </summary>
        private List<string> GetModifiedFilesToRetain()
        {
            var files = new List<string>();
            if (this.executable.ModifiedDataFacets.Any() && this.executable.ModifiedDataFacets.Count <= 30)
            {
                files.Add("variable.dbf");
            }

            if ((this.executable.ModifiedPages.Any() || this.executable.DeletedPages.Any()) && this.executable.ModifiedPageCount <= 5)
            {
                files.Add("pgdynobj.dbf");
            }

            return files;
        }

        /// <summary>
        /// Error lines carry the error, context and location, then two line breaks and the PES
        /// message. Information and warning lines carry only the first three parts, and records of
        /// any other severity are not reported.
        /// </summary>
        private static void AddCompilationMessages(BuildResult buildResult, Connector.VmCommands.CompileProjectResult result)
        {
            buildResult.AddErrorMessages(
                result.CompilerRecords.Where(e => e.SeverityType == SeverityType.Error)
                .Select(compileRecord => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}{5}", compileRecord.Error, compileRecord.Context, compileRecord.Location, Environment.NewLine, Environment.NewLine, compileRecord.PesMessage)).ToList());

            buildResult.AddInformatoryMessages(
                result.CompilerRecords.Where(e => e.SeverityType == SeverityType.Information)
                .Select(compileRecord => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", compileRecord.Error, compileRecord.Context, compileRecord.Location)).ToList());

            AddCompilerWarningMessages(buildResult, result);
        }

        private static void AddCompilerWarningMessages(BuildResult buildResult, Connector.VmCommands.CompileProjectResult result)
        {
            buildResult.AddWarningMessages(
               result.CompilerRecords.Where(e => e.SeverityType == SeverityType.Warning)
                .Select(compileRecord => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", compileRecord.Error, compileRecord.Context, compileRecord.Location)).ToList());
        }

        /// <summary>
        /// Updates the contents of the executable, which will be sent to the VM for compilation
        /// </summary>
        private void UpdateExecutableContent()
        {
            // The counts are read once and passed to every copy, so all files in one run are
            // judged by the same limits.
            int modifiedpagecount = this.executable.ModifiedPageCount;
            int facetCount = this.executable.ModifiedDataFacets.Count;
            List<string> updatedFileList = new List<string>();

            // copy modified file from generated to executable _content
            foreach (var modifiedFile in this.executable.ModifiedFiles.Where(
                modifiedFile => this.executable.Project.Generated.ContainFile(modifiedFile)))
            {
                this.CopyModifiedFileFromGeneratedContent(modifiedpagecount, facetCount, updatedFileList, modifiedFile);
            }

            // Remove the delete file from content
            foreach (var deletedFile in this.executable.DeletedFiles.Where(deletedFile => this.executable.Content.ContainFile(deletedFile)))
            {
                // A deleted catalog file also removes its .rdb companion: alarm.ctg removes
                // alarm.rdb when present. The check is a case-sensitive substring test, and the
                // base name is the text before the first dot.
                if (deletedFile.Contains(".ctg"))
                {
                    var rdbFileName = deletedFile.Split('.').FirstOrDefault() + ".rdb";
                    if (this.executable.Content.ContainFile(rdbFileName))
                    {
                        this.executable.Content.RemoveFile(rdbFileName);
                    }
                }

                this.executable.Content.RemoveFile(deletedFile);
            }
        }

        /// <summary>
        /// Copies the modified file from generated content.
        /// </summary>
        /// <param name="pagecount">The lst page count.</param>
        /// <param name="facetCount">The lst facet count.</param>
        /// <param name="updatedFileList">The updated file list.</param>
        /// <param name="modifiedFile">The modified file.</param>
        private void CopyModifiedFileFromGeneratedContent(int pagecount, int facetCount, List<string> updatedFileList, string modifiedFile)
        {
            // The stream is read by AddFile and, when this tool slot matches the executable's
            // tool, read again for row extraction, which rewinds it first.
            using (var stream = this.executable.Project.Generated.GetStream(modifiedFile))
            {
                this.executable.Content.AddFile(modifiedFile, stream);
                if (!updatedFileList.Contains(modifiedFile, StringComparer.OrdinalIgnoreCase))
                {
                    updatedFileList.Add(modifiedFile);
                }

                // Row-level changes are collected only when the executable's ToolIdentity equals
                // this tool slot's identity, ignoring case. Otherwise modifiedTables stays empty
                // and the VM receives whole files.
                if (this.executable.ToolIdentity.Equals(this.tool.Identity, StringComparison.OrdinalIgnoreCase))
                {
                    this.GetModifiedContent(modifiedFile, pagecount, facetCount, stream);
                }
            }

            // The index companion shares the name before the first dot, so variable.dbf gives
            // variable.ndx. It is copied only if the generated content has it and it was not
            // copied earlier in this run.
            var ndxFile = modifiedFile.Split('.').FirstOrDefault() + ".ndx";

            if (this.executable.Project.Generated.ContainFile(ndxFile))
            {
                if (!updatedFileList.Contains(ndxFile, StringComparer.OrdinalIgnoreCase))
                {
                    updatedFileList.Add(ndxFile);
                    using (var ndxfilestream = this.executable.Project.Generated.GetStream(ndxFile))
                    {
                        this.executable.Content.AddFile(ndxFile, ndxfilestream);
                    }
                }
            }
        }

        /// <summary>
        /// Records rows only for pgdynobj.dbf with 1 to 5 modified pages, or for variable.dbf with
        /// 1 to 30 modified data facets. With 3 pages, pgdynobj.dbf is recorded; with 6, no entry
        /// is added for it.
        /// </summary>
        private void GetModifiedContent(string modifiedFile, int pagecount, int facetCount, Stream stream)
        {
            if ((modifiedFile.Equals("pgdynobj.dbf", StringComparison.OrdinalIgnoreCase) && pagecount <= 5 && pagecount > 0) || (modifiedFile.Equals("variable.dbf", StringComparison.OrdinalIgnoreCase) && facetCount <= 30 && facetCount > 0))
            {
                this.modifiedTables.AddRange(this.GetModifiedcontent(modifiedFile, stream));
            }
        }

        /// <summary>
        /// Always returns a single entry. When neither branch applies, for example variable.dbf
        /// with no modified or deleted facets, that entry has empty lists and no table name or key
        /// set here.
        /// </summary>
        private List<Connector.VmCommands.ModifiedDbfContentInformation> GetModifiedcontent(string fileName, Stream stream)
        {
            var dbfContentInfo = new Connector.VmCommands.ModifiedDbfContentInformation
            {
                UpdateRecords = new List<Dictionary<string, string>>(),
                DeleteRecords = new List<string>()
            };

            if (fileName.Equals("variable.dbf", StringComparison.OrdinalIgnoreCase) && (this.executable.DeletedFacets.Any() || this.executable.ModifiedFacets.Any()))
            {
                this.UpdateFacetInformationForVaribaleFile(stream, dbfContentInfo);
            }
            else if (fileName.Equals("pgdynobj.dbf", StringComparison.OrdinalIgnoreCase) && (this.executable.ModifiedPages.Any() || this.executable.DeletedPages.Any()))
            {
                this.UpdateFacetInformationForPageFile(stream, dbfContentInfo);
            }

            return new List<Connector.VmCommands.ModifiedDbfContentInformation> { dbfContentInfo };
        }

        /// <summary>
        /// Targets table pgdynobj keyed by PAGE. Deleted page values become delete keys, and
        /// modified page values select the rows read from the stream as updates.
        /// </summary>
        private void UpdateFacetInformationForPageFile(Stream stream, Connector.VmCommands.ModifiedDbfContentInformation modifiedContentInfo)
        {
            modifiedContentInfo.TableName = Path.GetFileNameWithoutExtension("pgdynobj.dbf");
            modifiedContentInfo.TableKey = "PAGE";
            if (this.executable.DeletedPages.Any())
            {
                modifiedContentInfo.DeleteRecords.AddRange(this.executable.DeletedPages.Values.ToList());
            }

            if (this.executable.ModifiedPages.Any())
            {
                var records = this.GetModifiedRecords(modifiedContentInfo.TableKey, this.executable.ModifiedPages.Values.ToList(), stream);
                modifiedContentInfo.UpdateRecords.AddRange(records);
            }
        }

        /// <summary>
        /// Targets table variable keyed by SOCOID. Deleted facets become delete keys, and modified
        /// facets select the rows read from the stream as updates.
        /// </summary>
        private void UpdateFacetInformationForVaribaleFile(Stream stream, Connector.VmCommands.ModifiedDbfContentInformation modifiedContentInfo)
        {
            modifiedContentInfo.TableName = Path.GetFileNameWithoutExtension("variable.dbf");
            modifiedContentInfo.TableKey = "SOCOID";

            if (this.executable.DeletedFacets.Any())
            {
                modifiedContentInfo.DeleteRecords.AddRange(this.executable.DeletedFacets.ToList());
            }

            if (this.executable.ModifiedFacets.Any())
            {
                var records = this.GetModifiedRecords(modifiedContentInfo.TableKey, this.executable.ModifiedFacets.ToList(), stream);
                modifiedContentInfo.UpdateRecords.AddRange(records);
            }
        }

        /// <summary>
        /// Rewinds the stream, because the caller has already passed it to AddFile, which may have
        /// read it. Then copies each row that SupervisionDbf.GetDataTable returns for the key
        /// column and key values into a new dictionary.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "suppress is ok")]
        private IList<Dictionary<string, string>> GetModifiedRecords(string key, IList<string> keyValues, Stream stream)
        {
            IList<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
            stream.Position = 0;
            var items = SupervisionDbf.GetDataTable(stream, key, keyValues);
            foreach (IDictionary<string, string> dic in items)
            {
                records.Add(new Dictionary<string, string>(dic));
            }
            return records;
        }
    }
}
