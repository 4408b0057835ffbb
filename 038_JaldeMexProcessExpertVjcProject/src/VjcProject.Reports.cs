/*
 * Turns the project's in-memory model into reporting output. GetProjectRecord walks the pages and
 * clusters into a SupervisionProjectRecord tree of string-valued report objects.
 * GetSupervisionTags reads four generated DBF tables and writes each non-empty one to a
 * timestamped CSV in the temporary folder, using CreateRow for the header and data lines.
 * GetParticipantReport borrows a tool slot, runs a PrintReport command built from the pages, the
 * Generated content and the Includes, and releases the slot in a finally block. Two private
 * helpers point clusters and tag containers back at this project and register each cluster's
 * services and IO services through the base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class represents VjC Supervision Project.
    /// </summary>
    public partial class VjcProject : SupervisionProject,
                              ICreator,
                              IDeletor<Page>,
                              IDeletor<Cluster>,
                              IGeneratable,
                              IMultiContainerGeneratable,
                              IRefinable,
                              IAssignable,
                              ISettings,
                              ISupervisionReportable,
                              IReportable
    {
        #region Constants & Fields

        /// <summary>
        /// Formatted string which identifies min size of clusters in project.
        /// </summary>
        private static readonly string MinClusterError = string.Format(CultureInfo.InvariantCulture, "There must be atleast {0} cluster in a supervision project", 1);

        #endregion Constants & Fields

        #region Public Methods

        /// <summary>
        /// Methods fetches Project Data Specifically.
        /// </summary>
        /// <returns>
        /// Returns Project Specific Data in terms of PageContainer,Clusters and Generation State.
        /// </returns>
        public BaseProjectRecord GetProjectRecord()
        {
            // Only Identifier and Key are always set. PageContainers and Clusters are assigned
            // only when the project has at least one page or cluster; otherwise they keep whatever
            // the record's constructor gives them, so consumers should expect possibly unset
            // lists.
            SupervisionProjectRecord record = new SupervisionProjectRecord();
            record.Identifier = this.Identifier;
            record.Key = this.Key;
            //// PageContainers
            if (this.pages != null && this.pages.Any())
            {
                // The list is created only inside the non-empty check. A project with zero pages
                // therefore never gets an empty PageContainers list from this method.
                record.PageContainers = new List<SupervisionPageContainer>();
                foreach (Page page in this.pages)
                {
                    SupervisionPageContainer pageContainer = new SupervisionPageContainer();
                    pageContainer.Identifier = page.Identifier;
                    // Facets
                    pageContainer.Facets = new List<SupervisionFacet>();
                    if (page.ProjectFacets != null && page.ProjectFacets.Any())
                    {
                        foreach (ProjectFacet facetDetails in page.ProjectFacets)
                        {
                            SupervisionFacet facet = new SupervisionFacet();
                            facet.FacetIdentifier = facetDetails.Identifier; ;
                            facet.InstanceIdentifier = facetDetails.InstanceIdentifier;
                            facet.InstanceTemplate = facetDetails.InstanceTemplateIdentifier;
                            //// Use toString instead of casting
                            facet.Assignment = Convert.ToString(facetDetails.AssignmentState, CultureInfo.InvariantCulture);
                            facet.Generation = Convert.ToString(facetDetails.GenerationState, CultureInfo.InvariantCulture);
                            // The Deleted test comes first so that InstanceFacet.Instance is
                            // dereferenced only for facets that are not deleted. Any non-deleted
                            // facet must have a non-null InstanceFacet and Instance, or this line
                            // throws.
                            if (facetDetails.AssignmentState == AssignmentState.Deleted)
                            {
                                facet.State = "Deleted";
                            }
                            else
                            {
                                facet.State = facetDetails.InstanceFacet.Instance.IsValid ? "Valid" : "Invalid";
                            }

                            pageContainer.Facets.Add(facet);
                        }
                    }

                    record.PageContainers.Add(pageContainer);
                }
            }

            //// Clusters
            if (this.clusters != null && this.clusters.Any())
            {
                // This mirrors the page branch: Clusters is created only when at least one cluster
                // exists. Each cluster then fills its tag containers, services and IO servers
                // independently.
                record.Clusters = new List<SupervisionCluster>();
                foreach (Cluster clusterDetails in this.clusters)
                {
                    SupervisionCluster cluster = new SupervisionCluster();
                    cluster.Identifier = clusterDetails.Identifier;

                    //// Tag Containers
                    if (clusterDetails.Tags != null && clusterDetails.Tags.Any())
                    {
                        // TagContainers is assigned only for clusters that have tags. A cluster
                        // with none keeps the container list unset.
                        cluster.TagContainers = new List<SupervisionTagContainer>();
                        foreach (TagContainer tagDetail in clusterDetails.Tags)
                        {
                            SupervisionTagContainer tag = new SupervisionTagContainer();
                            tag.Facets = new List<SupervisionFacet>();

                            // Unlike the page loop, ProjectFacets is enumerated here without a
                            // null check. Each tag container must therefore supply a non-null
                            // collection, even if it is empty.
                            foreach (ProjectFacet prjFacet in tagDetail.ProjectFacets)
                            {
                                SupervisionFacet facet = new SupervisionFacet();
                                facet.FacetIdentifier = prjFacet.Identifier;
                                facet.InstanceIdentifier = prjFacet.InstanceIdentifier;
                                facet.InstanceTemplate = prjFacet.InstanceTemplateIdentifier;
                                facet.Assignment = Convert.ToString(prjFacet.AssignmentState, CultureInfo.InvariantCulture);
                                facet.Generation = Convert.ToString(prjFacet.GenerationState, CultureInfo.InvariantCulture);

                                if (prjFacet.AssignmentState == AssignmentState.Deleted)
                                {
                                    facet.State = "Deleted";
                                }
                                else
                                {
                                    facet.State = prjFacet.InstanceFacet.Instance.IsValid ? "Valid" : "Invalid";
                                }

                                tag.Facets.Add(facet);
                            }

                            tag.TagContainerIdentifier = tagDetail.Identifier;
                            tag.ClusterIdentifier = clusterDetails.Identifier;
                            tag.Description = tagDetail.Description;
                            // No format provider is passed, so LastGenerated and ScanTime are
                            // formatted with the current thread culture. Their text can differ
                            // between machines, unlike the invariant-formatted ports.
                            tag.GeneratedOn = Convert.ToString(tagDetail.LastGenerated);
                            tag.ScanTime = Convert.ToString(tagDetail.ScanTime);
                            tag.Protocol = tagDetail.Protocol;
                            // The OfsExtension code is mapped to a descriptive addressing-mode
                            // label. Any unrecognised value, including null (a null string switch
                            // falls to default), gets the same "/U" label as the explicit "/U"
                            // case.
                            switch (tagDetail.OfsExtension)
                            {
                                case "/U":
                                    tag.DirectTCPIPAddressingMode = "Unallocated/Allocated Data, PAC Modicon (/U)";
                                    break;
                                case "/T":
                                    tag.DirectTCPIPAddressingMode = "Allocated Data, Offset 0 (/T)";
                                    break;
                                case "/NT":
                                    tag.DirectTCPIPAddressingMode = "Allocated Data, Offset 0 with Minimum communication (/NT)";
                                    break;
                                case "/Q":
                                    tag.DirectTCPIPAddressingMode = "Allocated Data, Offset 1 (/Q)";
                                    break;
                                case "/QW":
                                    tag.DirectTCPIPAddressingMode = "Allocated Data, Offset 1 with 32-bit Swapping (/QW)";
                                    break;
                                case "/NQ":
                                    tag.DirectTCPIPAddressingMode = "Allocated Data, Offset 1 (/NQ)";
                                    break;
                                default:
                                    tag.DirectTCPIPAddressingMode = "Unallocated/Allocated Data, PAC Modicon (/U)";
                                    break;
                            }

                            tag.SupportsOptimizedModbusFrames = tagDetail.OptimizeModbusValue;
                            // This yields an empty list rather than null when the tag container
                            // has no IO devices. Consumers always get a list of device
                            // identifiers.
                            tag.IODevices = tagDetail.IoDevices != null && tagDetail.IoDevices.Any() ? tagDetail.IoDevices.Select(x => x.Identifier).ToList() : new List<string>();
                            // A missing control project is reported as an empty string, not null.
                            tag.AssociatedControlProject = tagDetail.AssociatedControlProject != null ? tagDetail.AssociatedControlProject.Identifier : string.Empty;

                            cluster.TagContainers.Add(tag);
                        }
                    }

                    // All services sit in one collection and are split by runtime type with
                    // OfType. A service of any other type is not reported. When the collection is
                    // non-empty, all four lists are created, even those left empty.
                    if (clusterDetails.Services != null && clusterDetails.Services.Any())
                    {
                        //// Clients
                        cluster.Clients = new List<SupervisionClient>();
                        foreach (Client clientDetails in clusterDetails.Services.OfType<Client>())
                        {
                            SupervisionClient clients = new SupervisionClient();
                            clients.Identifier = clientDetails.Identifier;
                            clients.Description = clientDetails.Description;
                            cluster.Clients.Add(clients);
                        }

                        //// AlarmServers
                        cluster.AlarmServers = new List<SupervisionAlarmServer>();
                        foreach (AlarmServer alarmServerDetails in clusterDetails.Services.OfType<AlarmServer>())
                        {
                            SupervisionAlarmServer alarmServers = new SupervisionAlarmServer();
                            alarmServers.Identifier = alarmServerDetails.Identifier;
                            alarmServers.Description = alarmServerDetails.Description;
                            // Port numbers use the invariant culture. Mode is converted without a
                            // provider, so it follows the current culture.
                            alarmServers.Port = Convert.ToString(alarmServerDetails.Port, CultureInfo.InvariantCulture);
                            alarmServers.LegacyPort = Convert.ToString(alarmServerDetails.LegacyPort, CultureInfo.InvariantCulture);
                            alarmServers.DatabasePort = Convert.ToString(alarmServerDetails.DatabasePort, CultureInfo.InvariantCulture);
                            alarmServers.Mode = Convert.ToString(alarmServerDetails.Mode);
                            alarmServers.ExtendedMemory = Convert.ToString(alarmServerDetails.ExtendedMemory, CultureInfo.InvariantCulture);
                            cluster.AlarmServers.Add(alarmServers);
                        }

                        //// ReportServers
                        cluster.ReportServers = new List<SupervisionReportServer>();
                        foreach (ReportServer reportServerDetail in clusterDetails.Services.OfType<ReportServer>())
                        {
                            SupervisionReportServer reportServer = new SupervisionReportServer();
                            reportServer.Identifier = reportServerDetail.Identifier;
                            reportServer.Description = reportServerDetail.Description;
                            reportServer.Port = Convert.ToString(reportServerDetail.Port, CultureInfo.InvariantCulture);
                            reportServer.LegacyPort = Convert.ToString(reportServerDetail.LegacyPort, CultureInfo.InvariantCulture);
                            reportServer.Mode = Convert.ToString(reportServerDetail.Mode);
                            cluster.ReportServers.Add(reportServer);
                        }

                        //// TrendServer
                        cluster.TrendServers = new List<SupervisionTrendServer>();
                        foreach (TrendServer trendServerDetail in clusterDetails.Services.OfType<TrendServer>())
                        {
                            SupervisionTrendServer trend = new SupervisionTrendServer();
                            trend.Identifier = trendServerDetail.Identifier;
                            trend.Description = trendServerDetail.Description;
                            trend.Port = Convert.ToString(trendServerDetail.Port, CultureInfo.InvariantCulture);
                            trend.LegacyPort = Convert.ToString(trendServerDetail.LegacyPort, CultureInfo.InvariantCulture);
                            trend.Mode = Convert.ToString(trendServerDetail.Mode);
                            cluster.TrendServers.Add(trend);
                        }
                    }

                    // IoServices is filtered to IoServer instances only. IOServers stays unset
                    // when the cluster has no IO services.
                    if (clusterDetails.IoServices != null && clusterDetails.IoServices.Any())
                    {
                        //// IOServers
                        cluster.IOServers = new List<SupervisionIOServer>();
                        foreach (IoServer ioServerDetail in clusterDetails.IoServices.OfType<IoServer>())
                        {
                            SupervisionIOServer ioServer = new SupervisionIOServer();
                            ioServer.Identifier = ioServerDetail.Identifier;
                            ioServer.Description = ioServerDetail.Description;
                            ioServer.Port = Convert.ToString(ioServerDetail.Port, CultureInfo.InvariantCulture);
                            ioServer.LegacyPort = Convert.ToString(ioServerDetail.LegacyPort, CultureInfo.InvariantCulture);

                            //// Board
                            if (ioServerDetail.CommunicationBoards != null && ioServerDetail.CommunicationBoards.Any())
                            {
                                ioServer.Boards = new List<SupervisionBoard>();
                                foreach (CommunicationBoard boardDetail in ioServerDetail.CommunicationBoards)
                                {
                                    SupervisionBoard board = new SupervisionBoard();
                                    board.Identifier = boardDetail.Identifier;
                                    board.Description = boardDetail.Description;
                                    board.Protocol = boardDetail.ProtocolType;
                                    board.Address = Convert.ToString(boardDetail.Address, CultureInfo.InvariantCulture);

                                    //// Port
                                    if (boardDetail.CommunicationPorts != null && boardDetail.CommunicationPorts.Any())
                                    {
                                        board.Ports = new List<SupervisionPort>();
                                        foreach (CommunicationPort portDetail in boardDetail.CommunicationPorts)
                                        {
                                            SupervisionPort port = new SupervisionPort();
                                            port.Identifier = portDetail.Identifier;
                                            port.Description = portDetail.Description;
                                            port.PortNumber = Convert.ToString(portDetail.PortNumber, CultureInfo.InvariantCulture);
                                            port.SpecialOpt = portDetail.SpecialOptions;
                                            // As with tag containers, a port without IO devices
                                            // gets an empty identifier list.
                                            port.IODevices = portDetail.IoDevices != null && portDetail.IoDevices.Any() ? portDetail.IoDevices.Select(x => x.Identifier).ToList() : new List<string>();

                                            board.Ports.Add(port);
                                        }
                                    }

                                    ioServer.Boards.Add(board);
                                }
                            }

                            //// IODevices
                            if (ioServerDetail.IoDevices != null && ioServerDetail.IoDevices.Any())
                            {
                                ioServer.IODevices = new List<SupervisionIODevice>();
                                foreach (IoDevice ioDeviceDetail in ioServerDetail.IoDevices)
                                {
                                    SupervisionIODevice ioDevice = new SupervisionIODevice();
                                    ioDevice.Identifier = ioDeviceDetail.Identifier;
                                    ioDevice.Address = ioDeviceDetail.Address;
                                    ioDevice.StartupMode = Convert.ToString(ioDeviceDetail.StartupMode);
                                    ioDevice.Priority = ioDeviceDetail.Priority;
                                    ioDevice.Memory = Convert.ToString(ioDeviceDetail.Memory, CultureInfo.InvariantCulture);
                                    // The tag container and communication port references are
                                    // flattened to their identifiers, with an empty string when
                                    // either is absent.
                                    ioDevice.TagContainer = ioDeviceDetail.TagContainer != null ? ioDeviceDetail.TagContainer.Identifier : string.Empty;
                                    ioDevice.Port = ioDeviceDetail.CommunicationPort != null ? ioDeviceDetail.CommunicationPort.Identifier : string.Empty;
                                    ioServer.IODevices.Add(ioDevice);
                                }
                            }

                            cluster.IOServers.Add(ioServer);
                        }
                    }

                    record.Clusters.Add(cluster);
                }
            }
            
            // The returned object holds only copies of identifiers and formatted strings; no live
            // model objects are referenced from it.
            return record;
        }

        /// <summary>
        /// Exports the .dbf files generated by the supervision project to CSV files.
        /// </summary>
        /// <returns>List of file paths.</returns>
        public List<string> GetSupervisionTags()
        {
            List<string> generatedSupervisionFilePath = new List<string>();
            VjcProject project = this;
            // These are the four fixed DBF base names to export. Each one is looked up in the
            // Generated content as the name plus ".DBF".
            List<string> fileNames = new List<string> { "advalm", "trend", "variable", "equip" };

            try
            {
                foreach (string file in fileNames)
                {
                    // GetFile is used only to find the containing directory, and the full path is
                    // then rebuilt from it. If a table is not found, the resulting exception goes
                    // to the catch below and is logged.
                    string directoryPath = project.Generated.GetFile(file + ".DBF").DirectoryName;
                    string filePath = Path.Combine(directoryPath, file + ".DBF");
                    // A new reader is opened on the directory for each table and disposed before
                    // the next one is read.
                    using (SupervisionDbf dbfReader = new SupervisionDbf(directoryPath))
                    {
                        ICollection<IDictionary<string, string>> records = dbfReader.GetDataTable(filePath, true);
                        // A null or empty table produces no CSV and adds no path. The returned
                        // list can hold anywhere from zero to four entries, in the order of
                        // fileNames.
                        if (records != null && records.Count > 0)
                        {
                            //// To avoid file clashes on download
                            string timestampOfFile = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
                            string supervisionFilename = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0}_{1} ({2}).{3}",
                                project.Identifier,
                                file,
                                timestampOfFile,
                                "csv");

                            string supervisionFilePath = Path.Combine(Folders.Temporary, supervisionFilename);

                            // An existing file with the same name is removed first. A name can
                            // only repeat when the same project and table are exported twice
                            // within the same second.
                            if (File.Exists(supervisionFilePath))
                            {
                                File.Delete(supervisionFilePath);
                            }

                            using (StreamWriter content = new StreamWriter(supervisionFilePath))
                            {
                                // The header comes from the keys of the first record only. Every
                                // record, including the first, is then written as a data line, so
                                // all records are expected to share the same keys in the same
                                // enumeration order.
                                content.WriteLine(this.CreateRow(records.ElementAt(0), true));
                                foreach (IDictionary<string, string> record in records)
                                {
                                    content.WriteLine(this.CreateRow(record, false));
                                }
                            }

                            generatedSupervisionFilePath.Add(supervisionFilePath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the export is traced with its message and then rethrown. Files
                // already written earlier in the loop stay in the temporary folder.
                SvcExecutionContext.Current.ServiceHub.Logger.Trace(CultureInfo.InvariantCulture, e.Message);
                throw e;
            }

            return generatedSupervisionFilePath;
        }

        /// <summary>
        /// Create CSV rows from Dictionary KVP.
        /// </summary>
        /// <param name="rowValues">Dictionary representing all columns and rows of DBF table.</param>
        /// <param name="isHeader">Indicator to specify if header is to be added.</param>
        /// <returns>Row string delimited by comma.</returns>
        private string CreateRow(IDictionary<string, string> rowValues, bool isHeader)
        {
            StringBuilder rowBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> kvp in rowValues)
            {
                // Header fields are written raw. Each value is wrapped in double quotes with its
                // embedded quotes doubled, so a"b becomes "a""b". A null value would throw on
                // Replace.
                rowBuilder.Append(isHeader ? kvp.Key : string.Format("\"{0}\"", kvp.Value.Replace("\"", "\"\"")));
                // A comma follows every field, including the last, so each line ends with a
                // trailing comma; for columns X and Y the header reads X,Y, . An empty dictionary
                // yields an empty line.
                rowBuilder.Append(",");
            }

            return rowBuilder.ToString();
        }

        /// <summary>
        /// Prints the participant report of the project.
        /// </summary>
        /// <returns>Indicated generated participant data report.</returns>
        public List<string> GetParticipantReport()
        {
            // The slot is declared outside the try so that the finally block can release it
            // whatever happens inside.
            ToolSlot slot = null;
            List<string> reportPaths = null;
            try
            {
                // TryGetNewSlot can return null. In that case no command runs and the method
                // returns null instead of throwing.
                slot = VjcToolConnector.TryGetNewSlot(true, false, false);
                if (slot != null)
                {
                    ToolSlot toolSlot = slot;
                    // The command carries the project identifier, every page identifier in page
                    // order, the Generated content, and each include converted with
                    // ToIncludeInfo(false). The pages collection is enumerated here without a null
                    // check.
                    PrintReport cmd = new PrintReport { ProjectIdentifier = this.Identifier, PageIdentifiers = this.pages.Select(x => x.Identifier).ToList(), Content = this.Generated, Includes = this.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList() };
                    ToolCommandResultBase result = toolSlot.Execute(cmd);
                    // On a null or unsuccessful result, reportPaths stays null. Callers must
                    // handle a null return, not just an empty list.
                    if (result != null && result.HasSucceeded)
                    {
                        // The result is cast with "as". If a succeeded result is not a
                        // PrintReportResult, the property access throws, and the general catch
                        // below logs and rethrows that exception.
                        reportPaths = (result as PrintReportResult).ReportPaths;
                    }
                }
            }
            catch (ResourceException exception)
            {
                // All three catch clauses do the same work: trace the message, then rethrow the
                // same exception object. The finally block still runs after each of them.
                SvcExecutionContext.Current.ServiceHub.Logger.Trace(CultureInfo.InvariantCulture, exception.Message);
                throw exception;
            }
            catch (ExecuteException exception)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Trace(CultureInfo.InvariantCulture, exception.Message);
                throw exception;
            }
            catch (Exception exception)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Trace(CultureInfo.InvariantCulture, exception.Message);
                throw exception;
            }
            finally
            {
                if (slot != null)
                {
                    // The slot is released on every path, including after exceptions, so a failed
                    // print does not keep the tool slot held.
                    slot.Release();
                }
            }

            return reportPaths;
        }

        #endregion Public Methods

        /// <summary>
        /// Additional initialization of map file clusters.
        /// </summary>
        /// <param name="x">Source cluster object.</param>
        private void AdditionalClusterInitialization(Cluster x)
        {
            // The cluster becomes a child of this project, and its services and IO services are
            // registered with the base project through AddService. Its server events, client
            // events and every tag container are then pointed back at this project. Services,
            // IoServices, ServerEvents, ClientEvents and Tags must all be non-null here.
            x.Parent = this;
            x.Services.ForEach(base.AddService);
            x.IoServices.ForEach(base.AddService);

            x.ServerEvents.ParentProject = this;
            x.ClientEvents.ParentProject = this;
            x.Tags.ForEach(y => y.ParentProject = this);
        }

        /// <summary>
        /// Additional container initialization.
        /// </summary>
        /// <param name="y">Tag container object.</param>
        private void AdditionalContainerInitialization(TagContainer y)
        {
            // Only the project back-reference is set for a standalone tag container. Unlike the
            // cluster helper, no services are registered.
            y.ParentProject = this;
        }
    }
}
