/*
 * Converts project items into serializable records and back again during project import. I/O
 * device and I/O server records copy their source objects, write and read their fields in a fixed
 * order, and build selection trees for the import dialog. On import they create only the items the
 * target lacks. Page records do the same for pages and then rebuild each page's Genie facets. They
 * group those facets by resolved cluster, load each cluster's equipment data once, and run
 * participant element generators that share one data provider. Server events records attach stored
 * facets to a cluster's server events container.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region --- I/O Server and I/O Devices ---
    /// <summary>
    /// Holds a copy of one I/O device. DeviceType records which concrete device kind it was so the
    /// import can recreate the same kind.
    /// </summary>
    public class IoDeviceRecord : ProjectItemRecord
    {
        public IoServer Parent { get; set; }
        public string Address { get; set; }
        public Mode StartupMode { get; set; }
        public string Priority { get; set; }
        public bool Memory { get; set; }
        /// <summary>
        /// Only meaningful for Cicode and disk devices, and stays 0 for a general device.
        /// </summary>
        public long Number { get; set; }
        public TagContainer TagContainer { get; set; }

        public IoDeviceEnum DeviceType { get; set; }
        /// <summary>
        /// Copies the plain device fields. The type checks then choose DeviceType and, for Cicode
        /// and disk devices only, the Number. Any other subclass falls to the general IoDevice
        /// kind.
        /// </summary>
        public IoDeviceRecord(IoDevice ioDevice)
            : base(ioDevice)
        {
            Address = ioDevice.Address;
            Priority = ioDevice.Priority;
            StartupMode = ioDevice.StartupMode;
            Memory = ioDevice.Memory;

            if (ioDevice is CicodeIoDevice)
            {
                Number = (ioDevice as CicodeIoDevice).Number;
                DeviceType = IoDeviceEnum.CicodeIoDevice;
            }
            else if (ioDevice is DiskIoDevice)
            {
                Number = (ioDevice as DiskIoDevice).Number;
                DeviceType = IoDeviceEnum.DiskIoDevice;
            }
            else
            {
                DeviceType = IoDeviceEnum.IoDevice;//General IODevice
            }
        }

        /// <summary>
        /// The field order here must match Read exactly. Number is written only for disk and Cicode
        /// devices, so the reader has to decide whether to expect it from the DeviceType it has
        /// already read.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.Write(nameof(Address), Address);
            writer.Write(nameof(StartupMode), StartupMode);
            writer.Write(nameof(Priority), Priority);
            writer.Write(nameof(Memory), Memory);
            writer.Write(nameof(DeviceType), DeviceType);
            if (DeviceType == IoDeviceEnum.DiskIoDevice || DeviceType == IoDeviceEnum.CicodeIoDevice)
            {
                writer.Write(nameof(Number), Number);
            }
        }

        /// <summary>
        /// Reads in the same order Write used. Number is read only when the DeviceType just read is
        /// Cicode or disk, which mirrors the conditional write.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);

            Address = reader.Read<string>(nameof(Address));
            StartupMode = reader.Read<Mode>(nameof(StartupMode));
            Priority = reader.Read<string>(nameof(Priority));
            Memory = reader.Read<bool>(nameof(Memory));
            DeviceType = reader.Read<IoDeviceEnum>(nameof(DeviceType));
            if (DeviceType == IoDeviceEnum.CicodeIoDevice || DeviceType == IoDeviceEnum.DiskIoDevice)
            {
                Number = reader.Read<long>(nameof(Number));
            }
        }

        /// <summary>
        /// Builds a tree leaf for this device whose selection box is hidden, so it follows whatever
        /// is selected for its parent server.
        /// </summary>
        internal NodeItem GetImportData()
        {
            NodeItem node = new NodeItem(this);
            node.IsSelectionVisible = false;
            node.TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoDevice));
            return node;
        }

        /// <summary>
        /// Looks up a device with the same Identifier on the target server. If one exists it is
        /// left unchanged, and a new device is created and filled in only when none matches.
        /// </summary>
        internal void Import(IoServer ioServer, VjcProjectImportReference importProjectReference)
        {
            IoDevice ioDevice = ioServer.IoDevices.FirstOrDefault(s => s.Identifier == Identifier);
            if (ioDevice == null)
            {
                if (DeviceType == IoDeviceEnum.CicodeIoDevice)
                {
                    // The device kind stored in DeviceType chooses the creation call. Number is
                    // copied only onto Cicode and disk devices, just as the constructor captured
                    // it.
                    ioDevice = ioServer.GetCicodeIoDevice(typeof(CicodeIoDevice), Identifier, null, 1);
                    (ioDevice as CicodeIoDevice).Number = Number;
                }
                else if (DeviceType == IoDeviceEnum.DiskIoDevice)
                {
                    ioDevice = ioServer.GetDiskIoDevice(typeof(DiskIoDevice), Identifier, null, 1);
                    (ioDevice as DiskIoDevice).Number = Number;
                }
                else
                {
                    ioDevice = (IoDevice)ioServer.CreateIodevice(typeof(IoDevice));
                }

                ioDevice.Identifier = Identifier;
                ioDevice.Description = Description;
                // The server and device identifiers are passed as the SERVER and NAME entries
                // together with the device's table name and key to UpdatePesId. Identifier is
                // assigned just above so that NAME matches the new device.
                var map = new Dictionary<string, string>
                {
                    { "SERVER", (ioServer as ProjectItem).Identifier },
                    { "NAME" , Identifier}
                };
                importProjectReference.UpdatePesId(ioDevice.TableName, ioDevice.Key, map);
                ioDevice.Address = Address;
                ioDevice.StartupMode = StartupMode;
                ioDevice.Priority = Priority;
                ioDevice.Memory = Memory;
            }
        }
    }
    #endregion

    #region --- Server ---
    /// <summary>
    /// Holds an I/O server together with the records of its I/O devices and communication boards,
    /// so that the whole server can be written, read and imported as one unit.
    /// </summary>
    public class IoServerRecord : VjcServiceRecord
    {
        public IList<IoDeviceRecord> IoDevices { get; private set; }
        public IList<CommunicationBoardRecord> CommunicationBoards { get; private set; }
        public IoServerRecord(IoServer ioServer) : base(ioServer)
        {
            IoDevices = ioServer.IoDevices.Select(s => new IoDeviceRecord(s)).ToList();

            CommunicationBoards = ioServer.CommunicationBoards.Select(s => new CommunicationBoardRecord(s)).ToList();
        }

        /// <summary>
        /// Writes the communication boards before the I/O devices. Read must consume them in the
        /// same order.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write(nameof(CommunicationBoards), CommunicationBoards);
            writer.Write(nameof(IoDevices), IoDevices);
        }


        public override void Read(IReader reader)
        {
            base.Read(reader);
            CommunicationBoards = reader.Read<IList<CommunicationBoardRecord>>(nameof(CommunicationBoards));

            IoDevices = reader.Read<IList<IoDeviceRecord>>(nameof(IoDevices));
        }

        /// <summary>
        /// Builds the import tree for this server. The root cannot be selected itself. It has two
        /// grouping nodes, Communications and IODevices, whose boxes are hidden, and each group
        /// takes one child per stored board or device record.
        /// </summary>
        public override NodeItem CreateImportHierarchy()
        {
            NodeItem importProjectRoot = new NodeItem(this);
            importProjectRoot.IsSelectionEnable = false;
            importProjectRoot.TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoServer));
            NodeItem cBoards = new NodeItem {
                Identifier = "Communications",
                IsSelectionVisible = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationBoard))
            };
            importProjectRoot.AddChild(cBoards);
            foreach (var commBoard in CommunicationBoards)
            {
                cBoards.AddChild(commBoard.GetImportData());
            }
            NodeItem ioDevicesParent = new NodeItem
            {
                Identifier = "IODevices",
                IsSelectionVisible = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoDevices))
            };
            importProjectRoot.AddChild(ioDevicesParent);
            foreach (var ioDevice in IoDevices)
            {
                ioDevicesParent.AddChild(ioDevice.GetImportData());
            }
            return importProjectRoot;
        }

        /// <summary>
        /// Matches a server in the cluster by Identifier and creates one only when none exists.
        /// Devices and boards are then imported into the matched or new server in every case, and
        /// each of them skips items that already exist there.
        /// </summary>
        public override void Import(Cluster cluster, VjcProjectImportReference importProjectReference)
        {
            Parent = cluster;
            IoServer ioServer = Parent.IoServices.OfType<IoServer>().FirstOrDefault(s => (s as ProjectItem).Identifier == Identifier);

            if (ioServer == null)
            {
                ioServer = (IoServer)Parent.CreateIoServer(typeof(IoServer), true);

                (ioServer as ProjectItem).Identifier = Identifier;
                (ioServer as ProjectItem).Description = Description;

                UpdatePesId(ioServer, importProjectReference);
            }

            foreach(var ioDevice in IoDevices)
            {
                ioDevice.Import(ioServer, importProjectReference);
            }

            foreach (var commBoard in CommunicationBoards)
            {
                commBoard.Import(ioServer, importProjectReference);
            }
        }

    }
    #endregion

    #region --- Page ---
    /// <summary>
    /// Page record that also carries the page's include parent project and converts Genie facets to
    /// and from their own record type.
    /// </summary>
    public class PageRecord : ContainerRecord
    {
        /// <summary>
        /// Fragment kept by Read. Its Signature is used to open the include parent content stream.
        /// </summary>
        IFragment<LocalProjectContent> _includeParent;
        public LocalProjectContent IncludeParentProject { get; private set; }

        public PageRecord(Page page) : base(page)
        {
            this.IncludeParentProject = page.IncludeParentProject;
        }

        /// <summary>
        /// Genie facets get a GenieProjectFacetRecord so that their animation objects are kept.
        /// Every other facet goes through the base conversion.
        /// </summary>
        public override XAssignment ExternalizeAssignment(ProjectFacet assignment)
        {
            if (assignment is GenieProjectFacet)
            {
                return new GenieProjectFacetRecord((GenieProjectFacet)assignment);
            }

            return base.ExternalizeAssignment(assignment);
        }

        /// <summary>
        /// Casts the base result to a Genie facet, then copies the animation objects back from the
        /// record when both the facet and a Genie record are present.
        /// </summary>
        public override ProjectFacet InternalizeAssignment(XAssignment assignment)
        {
            var facet = (GenieProjectFacet)base.InternalizeAssignment(assignment);
            var record = assignment as GenieProjectFacetRecord;

            if (facet != null && record != null)
            {
                facet.AnimationObjects = record.AnimationObjects;
            }

            return facet;
        }

        /// <summary>
        /// The include parent fragment is written only when the page has one. Its formatted
        /// Signature is stored with it so that Read can reopen it.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            var includeParentProject = this.IncludeParentProject;
            if (includeParentProject != null)
                writer.WriteFragment("ExtendedIncludeFragment", Value.Format(includeParentProject.Signature), includeParentProject);
        }

        /// <summary>
        /// Reads the optional include fragment. When it is present, the stream is opened under the
        /// fragment's Signature parsed as a Guid and turned back into a string.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);

            _includeParent = reader.ReadFragment<LocalProjectContent>("ExtendedIncludeFragment");

            var includeParent = _includeParent;
            if (includeParent != null)
                this.IncludeParentProject = includeParent.OpenStream(Value.Parse<Guid>(_includeParent.Signature).ToString());
        }

        /// <summary>
        /// Builds the page's tree node. It can be selected only when a parent project is set, and
        /// it is turned into a disabled error node for the first facet whose instance is missing
        /// from the given instances.
        /// </summary>
        internal NodeItem CreateImportHierarchy(List<ApplicationInstance> instances)
        {
            NodeItem page = new NodeItem(this);
            page.IsSelectionEnable = ParentProject != null;
            page.TypeId = TypeCache.Current.GetEntityTypeId(typeof(Page));

            foreach (var projectFacet in ProjectFacets)
            {
                // An instance matches only when its identifier, template identifier and template
                // version all equal the facet's values. For example, a facet of template T version
                // 2 does not match an instance of T version 3.
                if (instances.FirstOrDefault(i => i.Identifier == projectFacet.InstanceIdentifier && i.TemplateIdentifier == projectFacet.InstanceTemplateIdentifier
                                                            && i.Template.Version == projectFacet.InstanceTemplateVersion) == null)
                {
                    page.Validity = Validity.Error;
                    page.IsSelected = false;
                    page.IsSelectionEnable = false;
                    page.Comment = string.Format(CultureInfo.InvariantCulture, "Instance {0} of template {1}-{2} does not exist",
                                                 projectFacet.InstanceIdentifier, projectFacet.InstanceTemplateIdentifier, projectFacet.InstanceTemplateVersion);
                    // Only the first missing instance is reported in the comment, and the rest are
                    // not checked.
                    break;
                }
            }

            return page;
        }

        /// <summary>
        /// Reuses the page with the same Identifier or creates one. In both cases every facet
        /// already on the page is deleted and rebuilt from this record's facets, so the imported
        /// facets replace local ones instead of merging with them.
        /// </summary>
        internal void Import(VjcProject vjcProject, VjcProjectImportReference importProjectReference, VjcBulkUpdate mainProjectBulkUpdate=null)
        {
            ParentProject = vjcProject;
            Page page = vjcProject.Pages.FirstOrDefault(s => (s as ProjectItem).Identifier == Identifier);
            if (page == null)
            {
                // Before creating a new page, leftover generated model files with the page's name
                // are removed for every page extension, so the new page does not pick up stale
                // content.
                foreach (var extension in FileTypes.PageFileExtensions)
                {
                    var pageModelFile = Identifier + extension;
                    if (vjcProject.Generated.ContainFile(pageModelFile))
                    {
                        vjcProject.Generated.RemoveFile(pageModelFile);
                    }
                }

                page = (Page)vjcProject.Create(typeof(Page), Identifier, true);
                page.Description = Description;
                page.ValidityStatus = ValidityStatus;
            }
            Container = page;

            page.LastGenerated = LastGenerated;

            // The facets are copied to a list first because Delete removes items from the
            // collection being walked.
            var existingAssignements = Container.ProjectFacets.ToList();
            foreach (var projectFacet in existingAssignements)
            {
                page.Delete(projectFacet);
            }
            CreateProjectFacets(importProjectReference, false, mainProjectBulkUpdate);
            importProjectReference.UpdatePage(page);
        }

        /// <summary>
        /// Assumes the page already exists in the project and creates nothing. It reruns element
        /// generation on the facets already attached to that page instead of internalizing the
        /// stored records.
        /// </summary>
        internal void ImportToGenerateSalElements(VjcProject vjcProject, VjcProjectImportReference importProjectReference, VjcBulkUpdate mainProjectBulkUpdate)
        {
            ParentProject = vjcProject;
            Page page = vjcProject.Pages.FirstOrDefault(s => (s as ProjectItem).Identifier == Identifier);
            Container = page;
            CreateProjectFacets(importProjectReference, true, mainProjectBulkUpdate);
        }

        /// <summary>
        /// Removes the page's records from the generated content through the updater and pushes
        /// that change. It then deletes every generated model file named after the page.
        /// </summary>
        internal void DeletePageRelatedInformation(VjcProject vjcProject)
        {
            Page.PageContentUpdater project = new Page.PageContentUpdater(vjcProject.Generated);
            PageManagement.DeletePageRecords(project.Project, Identifier);
            project.PushContent();
            foreach (string extension in FileTypes.PageFileExtensions)
            {
                var pageModelFile = Identifier + extension;
                if (vjcProject.Generated.ContainFile(pageModelFile))
                {
                    vjcProject.Generated.RemoveFile(pageModelFile);
                }
            }
        }

        /// <summary>
        /// Groups the facets by cluster, either from the stored records or from the page's current
        /// facets when isGenerationOnly is true. For each facet it makes sure the cluster's
        /// equipment data and folder map are loaded once. It generates elements only for facets
        /// whose GenerationState is non-zero, and it unloads the facet's instance afterwards even
        /// if generation fails.
        /// </summary>
        private void CreateProjectFacets(VjcProjectImportReference importProjectReference, bool isGenerationOnly, VjcBulkUpdate mainProjectBulkUpdate=null)
        {
            Cluster cluster = null;
            var projInfo = new PageFacetInfo();
            VjcBulkUpdate vjcUpdate = importProjectReference.CurrentProjectUpdate;
            if (isGenerationOnly != true)
            {
                CreateGenieProjectFacets(projInfo, importProjectReference);
            }
            else
            {
                UpdateGenieProjectFacets(projInfo, importProjectReference);
            }

            foreach (var clus in projInfo.GenieProjectFacetList)
            {
                foreach (var projectFacet in clus.Value)
                {
                    try
                    {
                        cluster = clus.Key;
                        if (cluster.EquipHierarchyData == null)
                        {
                            vjcUpdate.LoadEquipData(cluster);
                        }
                        projectFacet.ClusterKey = cluster.Key;
                        // LoadedClusterList records clusters whose equipment folder map has
                        // already been built in this update. This way BuildEquipmentFolderMap runs
                        // once per cluster and not once per facet.
                        var loadedCluster = (vjcUpdate.LoadedClusterList != null &&
                                                 vjcUpdate.LoadedClusterList.Any(clust => clust.Key == cluster.Key));
                        if (!loadedCluster)
                        {
                            var clusterFacets = cluster.GetGeneratedFacetForCluster();
                            importProjectReference.CurrentProjectUpdate.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(importProjectReference.CurrentProjectUpdate, cluster, clusterFacets, false, true);
                            vjcUpdate.LoadedClusterList.Add(cluster.Key, true);
                        }
                        if (projectFacet.GenerationState != 0)
                        {
                            // The default-cluster flag comes from the value UpdatePageInfo stored
                            // under this facet's key.
                            GenerateParticipantElements(importProjectReference, projectFacet, cluster, projInfo.ProjectFacetDefaultClusterList.FirstOrDefault(x => x.Key.Equals(projectFacet.Key)).Value,
                                mainProjectBulkUpdate);
                        }
                    }
                    finally
                    {
                        (projectFacet.Instance as Instance)?.Unload(false);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each stored record into a live facet and copies over its generation result,
        /// assignment state and generation state. Any facet whose stored instance data checksum
        /// differs from its instance's current checksum ends up Pending.
        /// </summary>
        private void CreateGenieProjectFacets(PageFacetInfo pageInfo, VjcProjectImportReference importProjectReference)
        {
            foreach (XAssignment x in ProjectFacets)
            {
                var facet = InternalizeAssignment(x);
                facet.GenerationResult = x.GenerationResult;
                facet.AssignmentState = x.AssignmentState;
                facet.GenerationState = x.GenerationState;
                var instanceDataChecksum = x.InstanceDataChecksum == facet.Instance.InstanceDataChecksum;
                // The checksum is compared before this call, and Pending is assigned after it, so
                // Pending is the value left on a facet whose instance data changed.
                facet.MarkAsGenerated(true, true);
                if (instanceDataChecksum == false)
                {
                    // --- if the Checksum has changed ---
                    // --- Instance in workspace has changed ---
                    facet.AssignmentState = AssignmentState.Pending;
                }
                UpdatePageInfo(pageInfo, facet as GenieProjectFacet, importProjectReference.CurrentProjectUpdate);
            }
        }

        /// <summary>
        /// Used for generation only. It groups the facets already on the container without reading
        /// the stored records.
        /// </summary>
        private void UpdateGenieProjectFacets(PageFacetInfo pageInfo, VjcProjectImportReference importProjectReference)
        {
            foreach (ProjectFacet x in Container.ProjectFacets)
            {
                UpdatePageInfo(pageInfo, x as GenieProjectFacet, importProjectReference.CurrentProjectUpdate);
            }
        }
        /// <summary>
        /// Records three things for one facet: its animation objects, where a repeated key keeps
        /// the latest list; its default-cluster flag, where a repeated key keeps the first value;
        /// and its membership in the list of its resolved cluster. The ClusterKey is set on the
        /// facet as well.
        /// </summary>
        private void UpdatePageInfo(PageFacetInfo pageInfo, GenieProjectFacet projectFacet, VjcBulkUpdate update)
        {
            if(!pageInfo.ProjectFacetAnimationObjectList.ContainsKey(projectFacet.Key))
            {
                pageInfo.ProjectFacetAnimationObjectList.Add(projectFacet.Key, projectFacet.AnimationObjects.ToList());
            }
            else
            {
                pageInfo.ProjectFacetAnimationObjectList[projectFacet.Key] = projectFacet.AnimationObjects.ToList();
            }
            bool isDefaultCluster;
            Cluster existingClus = ClusterInfo(projectFacet, update, out isDefaultCluster);
            projectFacet.ClusterKey = existingClus.Key;

            if(!pageInfo.ProjectFacetDefaultClusterList.ContainsKey(projectFacet.Key))
            {
                pageInfo.ProjectFacetDefaultClusterList.Add(projectFacet.Key, isDefaultCluster);
            }

            if (pageInfo.GenieProjectFacetList.ContainsKey(existingClus))
            {
                pageInfo.GenieProjectFacetList[existingClus].Add(projectFacet);
            }
            else
            {
                pageInfo.GenieProjectFacetList.Add(existingClus, new List<GenieProjectFacet> { projectFacet });
            }
        }

        /// <summary>
        /// Asks the factory for a generator for each participant element, using the main project's
        /// bulk update when one is given and the current import update otherwise. It keeps the last
        /// equipment generator and collects parameter and parameter group generators, and it
        /// ignores any other kind. The equipment generator runs first and fills the shared data
        /// provider that the parameter generators then read.
        /// </summary>
        private void GenerateParticipantElements(VjcProjectImportReference importProjectReference, ProjectFacet projectfacet, Cluster cluster, bool isDefaultCluster, VjcBulkUpdate mainProjectBulkUpdate=null)
        {
            var equipmentHierarchyDataCollection = new Dictionary<long, EquipmentHierarchyData>();
            var parameterElementGeneratorList =  new List<ParticipantGenerator>();
            ElementDataProvider elementDataProvider = null;
            EquipmentElementGenerator equipElemGenerator = null;
            foreach (ParticipantElement participantElement in projectfacet.ParticipantElements)
            {
                ParticipantGenerator elementGenerator = null;
                if (mainProjectBulkUpdate != null)
                {
                    elementGenerator = ParticipantElementGeneratorFactory.GetGenerator(projectfacet as SupervisionProjectFacet, participantElement, mainProjectBulkUpdate,
                        new ValidationResult(Identifier), equipmentHierarchyDataCollection);
                }
                else
                {
                    elementGenerator = ParticipantElementGeneratorFactory.GetGenerator(projectfacet as SupervisionProjectFacet, participantElement, importProjectReference.CurrentProjectUpdate,
                        new ValidationResult(Identifier), equipmentHierarchyDataCollection);
                }

                if (elementGenerator != null)
                {
                    if (elementGenerator is EquipmentElementGenerator)
                    {
                        equipElemGenerator = elementGenerator as EquipmentElementGenerator;
                    }
                    else if (elementGenerator is EquipmentParameterGenerator || elementGenerator is EquipmentParameterGroupGenerator)
                    {
                        parameterElementGeneratorList.Add(elementGenerator);
                    }

                }
            }
            // When no participant element produced an equipment generator, one is created directly
            // for the facet, so that the data provider always has an equipment source.
            if (equipElemGenerator == null)
            {
                if (mainProjectBulkUpdate != null)
                {
                    equipElemGenerator = EquipmentElementGeneratorFactory.GetGenerator(projectfacet as SupervisionProjectFacet, mainProjectBulkUpdate,
                        new ValidationResult(Identifier), equipmentHierarchyDataCollection);
                }
                else
                {
                    equipElemGenerator = EquipmentElementGeneratorFactory.GetGenerator(projectfacet as SupervisionProjectFacet, importProjectReference.CurrentProjectUpdate,
                        new ValidationResult(Identifier), equipmentHierarchyDataCollection);
                }
            }

            equipElemGenerator.IsDefaultCluster = isDefaultCluster;
            equipElemGenerator.IsCallFromProjectImport = true;

            foreach (ParticipantGenerator elementGenerator in parameterElementGeneratorList)
            {
                elementGenerator.IsDefaultCluster = isDefaultCluster;
            }

            elementDataProvider = new ElementDataProvider(equipElemGenerator);
            equipElemGenerator.DataProvider = elementDataProvider;
            equipElemGenerator.Cluster = cluster;
            // The equipment data is loaded again here if it is missing, because Generate depends
            // on the cluster's hierarchy data.
            if (cluster?.EquipHierarchyData == null)
            {
                importProjectReference.CurrentProjectUpdate.LoadEquipData(cluster);
            }
            equipElemGenerator.Generate();

            // Every parameter generator shares the equipment generator's provider. Group
            // generators are forced to update the equipment DBF. When the facet has no generated
            // data, it is rebuilt before each Generate call.
            parameterElementGeneratorList.ForEach(elementGenerator => {
                if (elementGenerator != null)
                {
                    (elementGenerator as ParticipantElementGenerator).DataProvider = elementDataProvider;
                    if (elementGenerator is EquipmentParameterGroupGenerator)
                    {
                        (elementGenerator as EquipmentParameterGroupGenerator).ForceEquipDbfUpdate = true;
                    }
                    if (projectfacet.GeneratedData.Count == 0)
                    {
                        projectfacet.UpdateElementValues();// recreate the generate data
                    }
                    elementGenerator.Generate();
                }
            });
            (projectfacet as SupervisionProjectFacet).EquipmentName = elementDataProvider.EquipmentName;
        }

        /// <summary>
        /// Uses the cluster mapped to the facet's InstanceKey in the bulk update when there is one,
        /// and asks the Genie facet otherwise. If neither gives a cluster, the project's first
        /// cluster is used and isDefaultCluster is set to true.
        /// </summary>
        private Cluster ClusterInfo(ProjectFacet projectFacet, VjcBulkUpdate updates, out bool isDefaultCluster)
        {
            Cluster luster = null;
            isDefaultCluster = false;
            var project = projectFacet.Parent.ParentProject as VjcProject;
            if (updates.GenieClusterMapping.ContainsKey(projectFacet.InstanceKey))
            {
                long clusterKey = updates.GenieClusterMapping[projectFacet.InstanceKey];
                luster = project.Clusters.FirstOrDefault(x => x.Key == clusterKey);
            }
            else
            {
                luster = (projectFacet as GenieProjectFacet).GetClusterNameForGenie(projectFacet.InstanceFacet, ParentProject as VjcProject, updates);
            }
            if (luster == null)//if the cluster has moved or deleted, then we need to use default cluster
            {
                luster = (ParentProject as VjcProject).Clusters.FirstOrDefault();
                isDefaultCluster = true;
            }
            return luster;
        }
    }

    #endregion

    #region --- ServerEvents ---
    /// <summary>
    /// Server events record. Its import attaches the stored facets to a cluster's server events
    /// container.
    /// </summary>
    public class ServerEventsRecord : VjcContainerRecordBase
    {
        public ServerEventsRecord(ServerEvents serverEvents)
            : base(serverEvents)
        {
        }
        /// <summary>
        /// Reuses the cluster's existing ServerEvents or creates one, then sets it as Container
        /// before the stored facets are created on it.
        /// </summary>
        internal  void Import(Cluster cluster, VjcProjectImportReference importProjectReference)
        {
            ServerEvents existingServerEvents = cluster.ServerEvents;
            if (existingServerEvents == null)
            {
                existingServerEvents = (ServerEvents)cluster.Create(typeof(ServerEvents));
            }
            Container = existingServerEvents;
            CreateProjectFacets(ProjectFacets, true, importProjectReference);//ServerEvents can be added to only default cluster.
        }
    }
    #endregion
}
