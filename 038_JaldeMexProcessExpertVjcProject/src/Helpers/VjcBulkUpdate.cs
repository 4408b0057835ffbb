/*
 * Gathers the table, page, page-file and cluster equipment changes of one generate, build or
 * page-save pass, and writes them back together. Callers register changes through GetUpdateTable,
 * AddPageFile, UpdateFacetsInformation and the equipment-map helpers, and load each cluster they
 * touch with LoadEquipData or LoadPageEquipData. They then call ApplyChanges once. That call
 * regenerates pages through a tool slot, rewrites the DBF tables of the content, copies page files
 * in and serializes every loaded cluster's equipment data back into its data file. Outside a
 * build, it also hands the gathered build data to the project. The migration methods read cluster
 * data written with BinaryFormatter and save it again in the DataContract format.
 */
using Ionic.Zip;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Notifications;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Notifications;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Events;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// Holds the pending changes of one update pass. The constructor used decides which collections
    /// exist, so the methods a caller may use depend on it; for example, the content-only
    /// constructor never creates InstanceAreaMapping or ClusterBasedEquipFolderMap.
    /// </summary>
    public class VjcBulkUpdate
    {

        #region Private member variables

        /// <summary>
        /// Created only by the project constructor when a project is given. ApplyChanges sends it
        /// to the client as its last step, when it is not null.
        /// </summary>
        private readonly ProjectAssignedInstanceNotifications instanceNotifications;
        /// <summary>
        /// Tables to rewrite, matched by name while ignoring case. Every constructor leaves it null
        /// when fullDelete is true, so the table methods need a pass created with fullDelete false.
        /// </summary>
        private readonly ICollection<UpdateTable> updateTables;
        /// <summary>
        /// Clusters whose equipment data has been loaded, each added once by key. ApplyChanges
        /// saves every one of them that has a data file.
        /// </summary>
        private readonly IList<Cluster> clusters;
        /// <summary>
        /// False for the project constructor and true for both Content constructors. When true,
        /// ApplyChanges skips Project.UpdateExecutables and ApplyChangesForTables leaves
        /// RebuildRequired untouched.
        /// </summary>
        private readonly bool buildFlag;
        /// <summary>
        /// Accumulates modified and deleted files, facets, data facets and pages over the whole
        /// pass. ApplyChanges passes it to Project.UpdateExecutables outside builds.
        /// </summary>
        private readonly IncrementalBuildData buildData;
        /// <summary>
        /// Maps a file name to its location; ApplyChanges copies each entry into Content.
        /// Dictionary.Add throws when the same file name is added twice.
        /// </summary>
        private readonly IDictionary<string, string> pageFiles;
        #endregion
        #region Public Methods

        /// <summary>
        /// Chooses the tool slot used for regeneration and skips Project.AddIncludes. It also
        /// selects which result list of the regeneration feeds the build data.
        /// </summary>
        public bool IsPageSave { get; set; }
        /// <summary>
        /// Created only by the project constructor. It collects validation results, and
        /// CompletedWithWarnings is set once any page object fails to update.
        /// </summary>
        public GenerationResult GenerationResult { get; private set; }
        public VjcValidator VjcValidator { get; private set; }
        /// <summary>
        /// The content whose DBF, NDX and page files are replaced. It is Project.Generated for the
        /// project constructor and the passed content otherwise.
        /// </summary>
        public Content Content { get; private set; }
        public EquipmentHierarchyGenerator EquipmentHierarchyGenerator { get; set; }
        /// <summary>
        /// Set only by the project constructor with fullDelete false. ApplyChangesForPages returns
        /// at once while it is null, so passes created from Content never regenerate pages.
        /// </summary>
        public PagesUpdateInfo PagesUpdateInfo { get; private set; }
        public VjcProject Project { get; private set; }

        /// <summary>
        /// Passed to each include's ToIncludeInfo. It also makes
        /// ApplyPageChangesForSupervisionProject release its tool slot afterwards.
        /// </summary>
        public bool IsFromMigration { get; set; }

        /// <summary>
        /// With the project constructor, true skips creating updateTables, Project, Content,
        /// PagesUpdateInfo, the hierarchy generator and clusters.
        /// </summary>
        public bool FullDelete { get; set; }

        /// <summary>
        /// Tracked by CheckForInstanceAndUnload, so that the previously generated instance is
        /// unloaded as soon as a facet of another instance is processed.
        /// </summary>
        public Instance LastGeneratedInstance { get; set; }

        public ProjectAssignedInstanceNotifications InstanceNotifications
        {
            get { return instanceNotifications; }
        }

        public Dictionary<long, DataGenieFacetHolder> DataGenieFacetHolder { get; private set; }

        public Dictionary<long, long> GenieClusterMapping { get; private set; }

        /// <summary>
        /// Maps an instance key to its area. It is read and written through GetAreaforInstance and
        /// UpdateAreaofInstance. The content-only constructor does not create it, so a caller using
        /// that constructor must assign it first.
        /// </summary>
        public Dictionary<long, string> InstanceAreaMapping { get; set; }

    


        /// <summary>
        /// Cleared at the end of ApplyChanges, so its entries only last for one pass.
        /// </summary>
        public IDictionary<long, Boolean> LoadedClusterList { get; private set; }
        /// <summary>
        /// Maps a cluster key to an inner map from equipment name to folder hierarchy. It is filled
        /// through AddEquipmentRecord and GetClusterEquipmentFolderMap.
        /// </summary>
        public IDictionary<long, Dictionary<String,String>> ClusterBasedEquipFolderMap { get; private set; }
        /// <summary>
        /// Maps a facet key to its equipment generation type. UpdateFacetGenerationType keeps the
        /// first value stored for a key.
        /// </summary>
        public Dictionary<long, EquipmentGenerationType> FacetGenerationTypeHolder { get; private set; }

        /// <summary>
        /// Created only by the project constructor with a non-null project.
        /// </summary>
        public List<long> LockedEntitiesList { get; private set; }



        /// <summary>
        /// Initializes a new instance of the <see cref="VjcBulkUpdate"/> class for the changes of a project.
        /// </summary>
        public VjcBulkUpdate(VjcProject parent)
            : this(false, parent)
        {
        }

        /// <summary>
        /// Regenerate and data update function.
        /// </summary>
        /// <param name="fullDelete">Set true when executing Delete all. For all the other VJC operations
        /// set to false.</param>
        /// <param name="project">project to be VJC modified</param>
        public VjcBulkUpdate(bool fullDelete, VjcProject project, bool isPageSave = false)
        {
            // A fresh IncrementalBuildData per pass; nothing gathered by an earlier pass carries
            // over.
            buildData = new IncrementalBuildData();
            FullDelete = fullDelete;
            // A project-driven pass, so ApplyChanges may later call Project.UpdateExecutables
            // itself.
            buildFlag = false;

            IsPageSave = isPageSave;

            IsFromMigration = false;

            // With a null project only buildData and the flags are set, and every collection stays
            // null.
            if (project != null)
            {
                pageFiles = new Dictionary<string, string>();
                // The validator is created even for a full delete, unlike the collections in the
                // next block.
                VjcValidator = new VjcValidator(project.Generated);
                this.GenerationResult = new GenerationResult();
                // A full delete needs none of the table, page or cluster state, so Content and
                // Project also stay null.
                if (fullDelete == false)
                {
                    this.updateTables = new List<UpdateTable>();
                    Project = project;
                    Content = Project.Generated;

                    // PagesUpdateInfo is built from the project's includes. Its PageUpdateObjects
                    // later decide whether any pages are regenerated.
                    PagesUpdateInfo = new PagesUpdateInfo(Project.Includes);
                    EquipmentHierarchyGenerator = new EquipmentHierarchyGenerator();

                    this.clusters = new List<Cluster>();
                }

                // These maps are created for full deletes as well, since they sit outside the
                // fullDelete check.
                DataGenieFacetHolder = new Dictionary<long, DataGenieFacetHolder>();
                GenieClusterMapping = new Dictionary<long, long>();

                LoadedClusterList = new Dictionary<long, Boolean>();
                FacetGenerationTypeHolder=new Dictionary<long, EquipmentGenerationType>();
                ClusterBasedEquipFolderMap=new Dictionary<long, Dictionary<string, string>>();
                LockedEntitiesList = new List<long>();
                InstanceAreaMapping = new Dictionary<long, string>();

                // We need these notifications but we always create a new one here.
                // Restoring from context would likely be the better solution, but the
                // classes would then need to know whether they can access the context (Vm vs Server).
                this.instanceNotifications = new ProjectAssignedInstanceNotifications
                {
                    IsToAll = true,
                    DispatchImmediately = false,
                    ProjectKey = project.Key,
                    System = SvcExecutionContext.Current.DataProvider.Database
                };
            }
        }

        /// <summary>
        /// Build update function.
        /// </summary>
        /// <param name="fullDelete">Since we don't support delete without generate, this 
        /// will be always false.</param>
        /// <param name="content">Content which has been passed from the Build.</param>
        public VjcBulkUpdate(bool fullDelete, Content content, bool isPageSave = false)
        {
            buildData = new IncrementalBuildData();
            FullDelete = fullDelete;
            // Marks a build pass: ApplyChanges leaves the executables update to the build, and the
            // rebuild decision is left as it is.
            buildFlag = true;

            IsPageSave = isPageSave;

            IsFromMigration = false;

            // With fullDelete true, Content, updateTables and clusters stay null, so only the
            // facet bookkeeping is usable.
            if (fullDelete == false)
            {
                pageFiles = new Dictionary<string, string>();
                this.updateTables = new List<UpdateTable>();
                EquipmentHierarchyGenerator = new EquipmentHierarchyGenerator();
                this.clusters = new List<Cluster>();
                Content = content;
            }
            DataGenieFacetHolder = new Dictionary<long, DataGenieFacetHolder>();
            GenieClusterMapping = new Dictionary<long, long>();

            LoadedClusterList = new Dictionary<long, Boolean>();
            FacetGenerationTypeHolder=new Dictionary<long, EquipmentGenerationType>();

        }

        /// <summary>
        /// Build update function with validation results.
        /// </summary>
        /// <param name="fullDelete">Since we don't support delete without generate, this 
        /// will be always false.</param>
        /// <param name="content">Content which has been passed from the Build.</param>
        public VjcBulkUpdate(bool fullDelete, Content content, VjcProject project, bool isPageSave = false)
        {
            buildData = new IncrementalBuildData();
            FullDelete = fullDelete;
            buildFlag = true;

            IsPageSave = isPageSave;

            IsFromMigration = false;

            // project.Generated is read before any check, so project must not be null with this
            // constructor.
            VjcValidator = new VjcValidator(project.Generated);

            if (fullDelete == false)
            {
                pageFiles = new Dictionary<string, string>();
                this.updateTables = new List<UpdateTable>();
                EquipmentHierarchyGenerator = new EquipmentHierarchyGenerator();
                this.clusters = new List<Cluster>();
                Content = content;
                // Project is needed later by ApplyChangesForPages, the DBF reader default and
                // LoadPageEquipData, which read Project.Generated.
                this.Project = project;
            }
            DataGenieFacetHolder = new Dictionary<long, DataGenieFacetHolder>();
            GenieClusterMapping = new Dictionary<long, long>();

            LoadedClusterList = new Dictionary<long, Boolean>();
            FacetGenerationTypeHolder=new Dictionary<long, EquipmentGenerationType>();
            // Unlike the content-only constructor, this one creates the area and folder maps, so
            // the equipment-map helpers work here.
            InstanceAreaMapping = new Dictionary<long, string>();
            ClusterBasedEquipFolderMap = new Dictionary<long, Dictionary<string, string>>();


        }

        /// <summary>
        /// Records a facet key in the build data as modified or deleted, depending on ismodified.
        /// </summary>
        internal void UpdateFacetsInformation(long key, bool ismodified)
        {
            // The invariant culture writes the key without group separators, so 1234567 becomes
            // "1234567" on every machine.
            var id = key.ToString(CultureInfo.InvariantCulture);
            if (ismodified)
            {
                
                buildData.AddModifiedFacets(id);
            }
            else
            {
                buildData.AddDeletedFacets(id);
            }
        }

        /// <summary>
        /// Returns null when no area has been recorded for the instance key.
        /// </summary>
        internal string GetAreaforInstance(long instanceKey)
        {
            string area = null;
            if (InstanceAreaMapping.ContainsKey(instanceKey))
            {
                area = InstanceAreaMapping[instanceKey];
            }

            return area;
        }

        /// <summary>
        /// Inserts a new entry or overwrites the existing one, so the last area given for an
        /// instance is kept.
        /// </summary>
        internal void UpdateAreaofInstance(long instancekey, string area)
        {
            if (!InstanceAreaMapping.ContainsKey(instancekey))
            {
                InstanceAreaMapping.Add(instancekey, area);
            }
            else
            {
                InstanceAreaMapping[instancekey] = area;
            }
        }


        /// <summary>
        /// Data facets are recorded by their numeric key, unlike UpdateFacetsInformation, which
        /// stores the key as text.
        /// </summary>
        internal void UpdateDataFacetsInformation(long key)
        {
            buildData.AddModifiedDataFacets(key);
        }

        /// <summary>
        /// Requires a pass built by the project constructor, because only that constructor creates
        /// GenerationResult.
        /// </summary>
        public void SetValidationResult(ValidationResult validationResult)
        {
            GenerationResult.ValidationResults.Add(validationResult);
        }

        /// <summary>
        /// Get-or-create: a name matches ignoring case, so "equip" and "EQUIP" share one
        /// UpdateTable. The first spelling used is kept as TableName. A null tableName throws.
        /// </summary>
        public UpdateTable GetUpdateTable(String tableName)
        {
            var existingTable =
                updateTables.FirstOrDefault(table => tableName.Equals(table.TableName, StringComparison.OrdinalIgnoreCase));

            if (existingTable == null)
            {
                existingTable = new UpdateTable(tableName);
                updateTables.Add(existingTable);
            }
            
            return existingTable;
        }

        /// <summary>
        /// Same lookup as GetUpdateTable, but returns null instead of creating a table.
        /// </summary>
        public UpdateTable GetExistingUpdateTable(String tableName)
        {
            var existingTable =
                updateTables.FirstOrDefault(table => tableName.Equals(table.TableName, StringComparison.OrdinalIgnoreCase));
            return existingTable;
        }

        /// <summary>
        /// Tables already registered win. A page table whose name matches one, ignoring case, is
        /// dropped rather than merged, so changes in it are lost.
        /// </summary>
        public void AddPageTables(IEnumerable<UpdateTable> pageTables)
        {
            foreach (var pageTable in pageTables)
            {
                var existingTable = updateTables.FirstOrDefault(table => pageTable.TableName.Equals(table.TableName, StringComparison.OrdinalIgnoreCase));
                if (existingTable == null)
                {
                    updateTables.Add(pageTable);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException if the same file name is added twice within a pass.
        /// </summary>
        public void AddPageFile(string fileName, string location)
        {
            pageFiles.Add(fileName, location);
        }

        

        /// <summary>
        /// Loads the cluster's equipment data including its item data.
        /// </summary>
        public void LoadEquipData(Cluster cluster)
        {
            LoadPageEquipData(cluster,true);
        }

        /// <summary>
        /// Registers the cluster, then loads in parallel only the parts not already in memory.
        /// These are the hierarchy, the parameter data and, when asked, the item data from the
        /// cluster data file, plus the equip and eqparam DBF records from the generated project.
        /// Parts already loaded are skipped, so a second call for the same cluster reads nothing
        /// again.
        /// </summary>
        public void LoadPageEquipData(Cluster cluster,Boolean isItemDataRequired = false)
        {
            // All on an empty list is true, so the first cluster is always added. A cluster whose
            // key is already listed is not added again.
            var clu = clusters.All(c => c.Key != cluster.Key);
            if (clu)
            {
                clusters.Add(cluster);
            }

            FileInfo equipmentDbf = null;
            FileInfo equipmentParameterDbf = null;

            Stream equipmentDbffileStream = null;
            Stream equipmentParameterDbffileStream = null;
            Stream euipmentItemDataStream = null;

            // A FileInfo is looked up only for DBF data not yet loaded. A null FileInfo later
            // makes the DBF reader return without reading.
            if (cluster.EquipmentDataFromDBF == null)
            {
                equipmentDbf = Project.Generated.GetFile("equip.DBF");
            }
            if (cluster.EquipmentParameterFromDbf == null)
            {
                equipmentParameterDbf = Project.Generated.GetFile("eqparam.DBF");
            }
            if (cluster.EquipHierarchyData == null)
            {
                // The hierarchy entry "Data" is opened without a ContainFile check, unlike the two
                // optional entries below.
                equipmentDbffileStream = cluster.DataFile.GetStream("Data");
            }
            // The optional entries are opened only when present. Otherwise the stream stays null
            // and the reader puts an empty EquipmentParameterData on the cluster.
            if (cluster.EquipParameterData == null && cluster.DataFile.ContainFile("EquipParamData"))
            {
                equipmentParameterDbffileStream = cluster.DataFile.GetStream("EquipParamData");
            }
            if (isItemDataRequired)
            {
                if (cluster.EquipItemData == null && cluster.DataFile.ContainFile("ItemData"))
                {
                    euipmentItemDataStream = cluster.DataFile.GetStream("ItemData");
                }
            }
            // Each task writes a different cluster property, so the parallel reads do not write
            // the same field.
            var readClusterFileTask = Task.Run(() => ReadEquipmentDataFromCluster(cluster, equipmentDbffileStream));
            var readClusterParamFileTask = Task.Run(() => ReadEquipmentParameterDataFromCluster(cluster, equipmentParameterDbffileStream));

            var readDbfFileTask = Task.Run(() => ReadEquipmentDataFromDBfFile(cluster, equipmentDbf));
            var readParamDbfFileTask = Task.Run(() => ReadEquipmentParameterDataFromDBfFile(cluster, equipmentParameterDbf));
            // The item task exists only when item data is required. The wait is split because
            // Task.WaitAll throws ArgumentException on a null task.
            Task readItemDatFileTask = null;
            if (isItemDataRequired)
            {
                readItemDatFileTask = Task.Run(() => ReadEquipmentItemDataFromCluster(cluster, euipmentItemDataStream));
            }

            if (!isItemDataRequired)
            {
                Task.WaitAll(readClusterFileTask, readDbfFileTask, readClusterParamFileTask, readParamDbfFileTask);
            }
            else
            {
                Task.WaitAll(readClusterFileTask, readDbfFileTask, readClusterParamFileTask, readParamDbfFileTask, readItemDatFileTask);
            }
        }

        /// <summary>
        /// Leaves EquipHierarchyData non-null in every case. It deserializes the stream with
        /// DataContractSerializer and falls back to an empty object when the stream is null, empty,
        /// or not a ClusterEquipHierarchyData.
        /// </summary>
        private void ReadEquipmentDataFromCluster(Cluster cluster, Stream fileStream)
        {
            
            if (fileStream == null)
            {
                if (cluster.EquipHierarchyData == null)
                {
                    cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
                }
                return;
            }

            if (cluster.EquipHierarchyData == null)
            {
                var serializer = new DataContractSerializer(typeof(ClusterEquipHierarchyData));
                // A zero-length entry, as SaveEquipData writes when the data was null, is not
                // read; the empty fallback below is used instead.
                if (fileStream.Length > 0)
                {
                    cluster.EquipHierarchyData = serializer.ReadObject(fileStream) as ClusterEquipHierarchyData;
                }
                // The stream is disposed here only when it was read; it is not disposed when the
                // hierarchy was already set.
                fileStream.Dispose();
            }
            // Catches both the zero-length case and a ReadObject result that the as-cast turns
            // into null.
            if (cluster.EquipHierarchyData == null)
            {
                cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
            }
        }

        /// <summary>
        /// Same pattern as the hierarchy reader for EquipParameterData. There is no in-memory check
        /// here, because the stream is only opened while the property is null.
        /// </summary>
        private void ReadEquipmentParameterDataFromCluster(Cluster cluster, Stream fileStream)
        {
            if (fileStream == null)
            {
                if (cluster.EquipParameterData == null)
                {
                    cluster.EquipParameterData = new EquipmentParameterData();
                }
                return;
            }

                var serializer = new DataContractSerializer(typeof(EquipmentParameterData));

                if (fileStream.Length > 0)
                {
                    cluster.EquipParameterData = serializer.ReadObject(fileStream) as EquipmentParameterData;
                }
                fileStream.Dispose();

                if (cluster.EquipParameterData == null)
                {
                    cluster.EquipParameterData = new EquipmentParameterData();
                }
          
        }

        /// <summary>
        /// Same pattern for EquipItemData: null, empty or mistyped input ends as an empty
        /// EquipItemData.
        /// </summary>
        private void ReadEquipmentItemDataFromCluster(Cluster cluster, Stream fileStream)
        {
            if (fileStream == null)
            {
                if (cluster.EquipItemData == null)
                {
                    cluster.EquipItemData = new EquipItemData();
                }
                return;
            }
           
                var serializer = new DataContractSerializer(typeof(EquipItemData));
                if (fileStream.Length > 0)
                {
                    cluster.EquipItemData = serializer.ReadObject(fileStream) as EquipItemData;
                }
                fileStream.Dispose();

                if (cluster.EquipItemData == null)
                {
                    cluster.EquipItemData = new EquipItemData();
                }
          
        }

        /// <summary>
        /// Runs only when LoadPageEquipData found the equip DBF still unloaded. The records come
        /// from GetExistingDataFromDbf.
        /// </summary>
        private void ReadEquipmentDataFromDBfFile(Cluster cluster, FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return;
            }
            if (cluster.EquipmentDataFromDBF == null)
            {
                cluster.EquipmentDataFromDBF = GetExistingDataFromDbf("equip", fileInfo);
            }
        }

        /// <summary>
        /// Same as the equip DBF reader, for the eqparam table.
        /// </summary>
        private void ReadEquipmentParameterDataFromDBfFile(Cluster cluster, FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return;
            }
            if (cluster.EquipmentParameterFromDbf == null)
            {
                cluster.EquipmentParameterFromDbf = GetExistingDataFromDbf("eqparam", fileInfo);
            }
        }
        /// <summary>
        /// Converts a cluster's BinaryFormatter hierarchy data into ClusterEquipHierarchyData, then
        /// saves it at once with SaveEquipData, so the data file holds the DataContract form
        /// afterwards. Nothing happens when the hierarchy is already in memory.
        /// </summary>
        public void LoadEquipDataForMigration(Cluster cluster)
        {
            var clu = clusters.All(c => c.Key != cluster.Key);
            if (clu)
            {
                clusters.Add(cluster);
            }

            if (cluster.EquipHierarchyData == null)
            {
                using (var serHierStream = cluster.DataFile.GetStream("Data"))
                {
                    // The binder is given ClusterDataTypes, the list of types a cluster data file
                    // holds.
                    var b = new BinaryFormatter { Binder = new AllowedTypesBinder("a cluster data file", ClusterDataTypes) };
                    if (serHierStream.Length > 0)
                    {
                        var equipHierarchyDataForMigration = b.Deserialize(serHierStream) as EquipHierarchyData;
                        var clusterEquipHierarchyData = new ClusterEquipHierarchyData();
                        foreach (var item in equipHierarchyDataForMigration.InstanceFolderMap)
                        {
                            var keyItem = item.Key;
                            var valueItem = item.Value;
                            // Older maps may hold folder and instance key the other way round. A
                            // key with any letter is taken to be the folder and swapped, so
                            // ("Plant.Pump", "1042") becomes ("1042", "Plant.Pump"), with the
                            // instance key first.
                            if (item.Key.Any(x => char.IsLetter(x)))
                            {
                                keyItem = item.Value;
                                valueItem = item.Key;
                            }

                            var equipmentInformation = new KeyValuePair<string, string>(keyItem, valueItem);

                            // Each entry is stored under the instance key text, with element
                            // information built from the old per-key folder map.
                            clusterEquipHierarchyData.InstanceFolderMap.Add(equipmentInformation.Key, 
                            UpdateEquipmentElementInformation(cluster, equipHierarchyDataForMigration, equipmentInformation));
                            }
                        cluster.EquipHierarchyData = clusterEquipHierarchyData;
                    }
                    else
                    {
                        // A zero-length entry gives an empty hierarchy, which SaveEquipData then
                        // writes back in the new format.
                        cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
                    }
                }
                SaveEquipData(cluster);
            }
        }

        /// <summary>
        /// Builds the element information for one instance key and folder pair. long.TryParse
        /// leaves the key at 0 when the text is not a number, so "1042" gives 1042 while "P-7"
        /// gives 0. The cluster, name, area and generation type are filled only when the old
        /// InstanceKeyFolderMap has an entry for the key.
        /// </summary>
        private static EquipmentElementInformation UpdateEquipmentElementInformation(Cluster cluster, EquipHierarchyData equipHierarchyDataForMigration, KeyValuePair<string, string> item)
        {
            long instanceKey;
            long.TryParse(item.Key, out instanceKey);
            var equipmentElementInformation = new EquipmentElementInformation(instanceKey, item.Value);
            if (equipHierarchyDataForMigration.InstanceKeyFolderMap.ContainsKey(item.Key))
            {
                // Only the first folder and name pair stored for the key is used: its Key becomes
                // OriginalFolderHierarchy and its Value the equipment name.
                var equipmentInformation = equipHierarchyDataForMigration.InstanceKeyFolderMap[item.Key].FirstOrDefault();
                equipmentElementInformation.OriginalFolderHierarchy = equipmentInformation.Key;
                equipmentElementInformation.EquipName = equipmentInformation.Value;
                equipmentElementInformation.ClusterKey = cluster.Key;
                equipmentElementInformation.ClusterName = cluster.Identifier;
                // Every migrated element is marked Implicit.
                equipmentElementInformation.EquipmentGenerationType=EquipmentGenerationType.Implicit;
                equipmentElementInformation.Area = EquipmentElementArea(cluster, instanceKey,equipmentInformation.Value);
                // Also pushes the equipment name onto the facets that use this instance.
                UpdateEquipmentandClusterInformationforFacet(instanceKey, cluster, equipmentInformation.Value);
            }

            return equipmentElementInformation;
        }

        /// <summary>
        /// Writes the equipment name onto the supervision facets in the cluster's tags that belong
        /// to the instance. It writes the name and cluster key onto the genie facets of every page
        /// of the cluster's parent project that belong to the instance.
        /// </summary>
        private static void UpdateEquipmentandClusterInformationforFacet(long instanceKey, Cluster cluster, String equipmentName)
        {
            var project = cluster.Parent;
            var facetsInParent = cluster.Tags.SelectMany(tag => tag.ProjectFacets.Where(f => f.InstanceKey == instanceKey));
            foreach (var projectFacet in facetsInParent)
            {
                var supervisionProjectFacet = projectFacet as SupervisionProjectFacet;
                supervisionProjectFacet.EquipmentName = equipmentName;
            }

            var facets = project.Pages.SelectMany(page =>
            {
                return page.ProjectFacets.Where(f => f.InstanceKey == instanceKey);
            });

            foreach (var projectFacet in facets)
            {
                var genieProjectFacet = projectFacet as GenieProjectFacet;
                genieProjectFacet.EquipmentName = equipmentName;
                genieProjectFacet.ClusterKey = cluster.Key;
            }

         
        }

        /// <summary>
        /// Returns the value of the "$Area" exposed parameter of the first matching supervision
        /// facet that has one, or an empty string. A null parameter value also yields an empty
        /// string.
        /// </summary>
        private static string EquipmentElementArea(Cluster cluster, long itemKey, string equipmentName)
        {
            string value = string.Empty;
            // Only facets with an instance facet and the given instance key are searched.
            var facetsInParent = cluster.Tags.SelectMany(tag => tag.ProjectFacets.Where(x => x.InstanceKey == itemKey && x.InstanceFacet != null));
            foreach (var projectFacet in facetsInParent)
            {
                var supervisionProjectFacets = projectFacet as SupervisionProjectFacet;
                if (supervisionProjectFacets != null)
                {
                    var instanceProperty = supervisionProjectFacets.ProjectFacetInstance.ExposedParameters.FirstOrDefault(p => p.Identifier == "$Area");
                    if (instanceProperty != null)
                    {
                        return instanceProperty.Value != null ? instanceProperty.Value : value;
                    }
                }
            }

            return value;
        }

        public ICollection<IDictionary<String, String>> GetExistingDataFromDbf(String tableName, FileInfo fileInfo = null)
        {
            // Reads the existing records of the equip or eqparam table.
            if (fileInfo == null)
            {
                // Without an explicit file the DBF is taken from Project.Generated, so this
                // default needs a pass created with a project.
                fileInfo = Project.Generated.GetFile(tableName + ".DBF");
            }
            // The directory holding the DBF is opened as a Tools.VjcProject in input state, and
            // the named table's records are listed from it.
            var vjcProjectInput = new Tools.VjcProject(fileInfo.DirectoryName, ProjectState.Input);
            return vjcProjectInput.ListRecords(tableName, false);
        }

        /// <summary>
        /// Writes the whole pass back, in a fixed order: pages are regenerated, tables rewritten,
        /// page files copied, cluster data saved, executables updated outside builds, the
        /// loaded-cluster list cleared and the notifications sent. It should run once, after all
        /// changes are registered.
        /// </summary>
        public void ApplyChanges()
        {
            NotificationHelper.SendNotification("Generate", Project != null ? Project.EntityFullPath : String.Empty,
                "Update project changes");

            // Pages come before tables, so the build data already holds the regenerated page files
            // when tables are added to it.
            ApplyChangesForPages();
            ApplyChangesForTables();

            // Each registered page file replaces or adds the entry of that name in Content.
            foreach (var pageFile in this.pageFiles)
            {
                Content.AddFile(pageFile.Key, pageFile.Value);
            }

            if (clusters != null && clusters.Count > 0)
            {
                foreach (var cluster in clusters)
                {
                    // Clusters without a data file are skipped, since SaveEquipData writes into
                    // DataFile.
                    if (cluster.DataFile != null)
                    {
                        SaveEquipData(cluster);
                    }
                }
            }

            if (!buildFlag)
            {
                // Increase the Update version to trigger the server to reingest this project.
                // If this is done within a build then the build itself will update the version.

                // The project might not be available at this stage when working within DataGenie tools.
                if (Project != null &&
                    ((PagesUpdateInfo != null && PagesUpdateInfo.PageUpdateObjects.Count > 0) || updateTables.Any()))
                {
                    // buildData now holds every file, page and facet gathered by the steps above
                    // and by the callers.
                    Project.UpdateExecutables(buildData);
                }
            }
            if (LoadedClusterList != null)
            {
                LoadedClusterList.Clear();
            }

            if (InstanceNotifications != null)
            {
                // Sends the instance notifications collected during the pass. They were created
                // with DispatchImmediately false.
                SvcExecutionContext.Current.NotifyClient(InstanceNotifications, true);
            }
            
        }

        /// <summary>
        /// Keeps at most one generated instance loaded across consecutive facets. For facets of
        /// instances 5, 5 and 7, the first stores 5, the second does nothing, and the third unloads
        /// 5 and stores 7. A facet without an instance compares unequal, so the current instance is
        /// unloaded and null is stored.
        /// </summary>
        public void CheckForInstanceAndUnload(ProjectFacet facet)
        {
            if (LastGeneratedInstance != null)
            {
                if (LastGeneratedInstance.Key != facet.Instance?.Key)
                {
                    LastGeneratedInstance?.Unload(false);

                    LastGeneratedInstance = facet.Instance;
                }
            }
            else
            {
                // No instance created so far, so we cannot have anything to unload.
                LastGeneratedInstance = facet.Instance;
            }
        }

        /// <summary>
        /// Rewrites every registered table in one call to Tools.VjcProject, then puts the new DBF
        /// files, and the NDX files the content already lists, back into Content. It also records
        /// them as modified in the build data. Nothing happens when no table was registered.
        /// </summary>
        private void ApplyChangesForTables()
        {
            if (updateTables.Any())
            {
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                if (Project != null)
                {
                    Project.LastGeneratedTime = DateTime.Now;
                }

                // Only content that contains PROJECT.CIT is supported; other content throws
                // NotImplementedException.
                if (!Content.Files.Contains("PROJECT.CIT"))
                {
                    throw new NotImplementedException("Applying changes in ctz mode not implemented yet.");
                }

                string tableLocation = null;
                //Getting the directory and Index path of the Project Files.
                foreach (var updateTable in updateTables)
                {
                    FileInfo locationFile = Content.GetFile(updateTable.TableName + ".DBF");
                    Content.GetFile(updateTable.TableName + ".NDX");
                    tableLocation = locationFile.DirectoryName;
                }

                // One project object updates every table in one call, rather than once per table.
                var project = new Tools.VjcProject(tableLocation, ProjectState.Input);
                project.UpdateProject(updateTables);

                //Add the generated files to the appropriate location.
                foreach (var updateTable in updateTables)
                {
                    var dbfName = updateTable.TableName + ".DBF";
                    var ndxName = updateTable.TableName + ".NDX";

                    // The DBF is always recorded and replaced, as the update rewrites it.
                    buildData.ModifiedFiles.Add(dbfName);
                    Content.AddFile(dbfName, Path.Combine(tableLocation, dbfName));

                    // An NDX is copied back only when the content already contains one of that
                    // name, compared ignoring case.
                    if (Content.Files.Contains(ndxName, StringComparer.OrdinalIgnoreCase))
                    {
                        buildData.ModifiedFiles.Add(ndxName);
                        Content.AddFile(ndxName, Path.Combine(tableLocation, ndxName));
                    }
                }
                if (buildFlag == false)
                {
                    // Outside builds, the table set decides whether a full rebuild is requested
                    // and whether the incremental conditions are ignored.
                    bool buildAll = CheckForBuildAll();
                    buildData.RebuildRequired = buildAll;
                    buildData.IsIgnoreIncrementalBuildConditions = buildAll;
                }
            }
        }

        /// <summary>
        /// Returns true when any registered table name is exactly one of the listed system tables.
        /// List.Contains compares case-sensitively here, so "CLUSTER" does not match. A pass whose
        /// only table is "UIMessag" returns false at once. For example, {"equip", "units"} gives
        /// true, {"UIMessag"} gives false and {"UIMessag", "cluster"} gives true.
        /// </summary>
        private bool CheckForBuildAll()
        {
            bool buildAll = false;
            List<String> tablesList = new List<string>() { "cluster", "scanner", "trnsrv", "almsrv", "repsrv", "units", "boards", "ports", "netaddr" };
            if (updateTables.Count == 1 && updateTables.Any(x => x.TableName == "UIMessag"))
            {
                return buildAll;
            }
            foreach (var updateTable in updateTables)
            {
                if (tablesList.Contains(updateTable.TableName))
                {
                    buildAll = true;
                    break;
                }
            }
            return buildAll;
        }
        #region Private Methods

        /// <summary>
        /// Writes hierarchy data in the BinaryFormatter form into the cluster's "Data" entry. A
        /// null argument writes nothing. The entry is created first when absent, and the bytes are
        /// copied into it from position zero.
        /// </summary>
        public static void SaveMigratedEquipData(Cluster cluster, EquipHierarchyData equipmentHierarchyData)
        {
            var equipHierarchyMemoryStream = new MemoryStream();
            try
            {
                if (equipmentHierarchyData != null)
                {
                    if (!cluster.DataFile.ContainFile("Data"))
                    {
                        cluster.DataFile.AddFile("Data", equipHierarchyMemoryStream);
                    }

                    var b = new BinaryFormatter();
                    b.Serialize(equipHierarchyMemoryStream, equipmentHierarchyData);
                    equipHierarchyMemoryStream.Seek(0, SeekOrigin.Begin);
                    cluster.DataFile.UnsafeCopyStream("Data", equipHierarchyMemoryStream);
                }
            }
            finally
            {
                // The memory stream is disposed even when serializing or copying throws.
                equipHierarchyMemoryStream.Dispose();
            }
        }

        /// <summary>
        /// Serializes the cluster's hierarchy, item and parameter data with DataContractSerializer
        /// into "Data", "ItemData" and "EquipParamData". Missing entries are created first. A part
        /// that is null leaves its stream empty, and the matching reader turns that zero-length
        /// entry back into an empty object.
        /// </summary>
        public static void SaveEquipData(Cluster cluster)
        {
            
            var stream = new MemoryStream();
            var equipItemStream = new MemoryStream();
            var equipParamStream = new MemoryStream();
            try
            {
                if (!cluster.DataFile.ContainFile("Data"))
                {
                    cluster.DataFile.AddFile("Data", stream);
                    
                }
                if (!cluster.DataFile.ContainFile("EquipParamData"))
                {
                    cluster.DataFile.AddFile("EquipParamData", equipParamStream);
                }
                if (!cluster.DataFile.ContainFile("ItemData"))
                {
                    cluster.DataFile.AddFile("ItemData", equipItemStream);
                }


                // The three serializations each write into their own stream and read their own
                // cluster property, so they can run in parallel.
                var saveEquipmentHierrachyData = Task.Run(() => SaveEquipmentHierrachyData(cluster, stream));
                var saveItemData = Task.Run(() => SaveItemData(cluster, equipItemStream));
                var saveEquipmentParameterData = Task.Run(() => SaveEquipmentParameterData(cluster, equipParamStream));

                // The copies below must wait until every stream is written and rewound.
                Task.WaitAll(saveEquipmentHierrachyData, saveItemData, saveEquipmentParameterData);

                // Each entry is copied only after all three tasks finish, so a failing task stops
                // all three copies.
                cluster.DataFile.UnsafeCopyStream("Data", stream);
                cluster.DataFile.UnsafeCopyStream("ItemData", equipItemStream);
                cluster.DataFile.UnsafeCopyStream("EquipParamData", equipParamStream);

            }
            finally
            {
                // All three streams are disposed even when a task or copy throws.
                stream.Dispose();
                equipItemStream.Dispose();
                equipParamStream.Dispose();
            }
        }

        private static void SaveEquipmentParameterData(Cluster cluster, MemoryStream equipParamStream)
        {
            if (cluster.EquipParameterData != null)
            {
                var paramSerializer = new DataContractSerializer(typeof(EquipmentParameterData));
                paramSerializer.WriteObject(equipParamStream, cluster.EquipParameterData);
                // Rewinding lets the later copy read the entry from its start. A null property
                // leaves the stream empty at position zero.
                equipParamStream.Seek(0, SeekOrigin.Begin);
            }
        }

        private static void SaveItemData(Cluster cluster, MemoryStream equipItemStream)
        {
            if (cluster.EquipItemData != null)
            {
                var itemSerializer = new DataContractSerializer(typeof(EquipItemData));
                itemSerializer.WriteObject(equipItemStream, cluster.EquipItemData);
                equipItemStream.Seek(0, SeekOrigin.Begin);
            }
        }

        private static void SaveEquipmentHierrachyData(Cluster cluster, MemoryStream stream)
        {
            if (cluster.EquipHierarchyData != null)
            {
                var serializer = new DataContractSerializer(typeof(ClusterEquipHierarchyData));
                serializer.WriteObject(stream, cluster.EquipHierarchyData);
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Regenerates the pages named in PagesUpdateInfo through the tool slot. It first handles
        /// pages owned by the project itself against Content, then each sub-project include's own
        /// pages against that include. Nothing happens when no page was registered.
        /// </summary>
        private void ApplyChangesForPages()
        {
            if (PagesUpdateInfo == null)
                return;


            if (PagesUpdateInfo.PageUpdateObjects.Count <= 0)
                return;

            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            // Project is set whenever PagesUpdateInfo is, since both come from the project
            // constructor.
            Project.LastGeneratedTime = DateTime.Now;
           
            // During a page save, the new include content is not added to the project.
            if (!IsPageSave)
                Project.AddIncludes(PagesUpdateInfo.NewContent);
           
            // Send the data to the Graphic Database Editor client for updates to the .PFX
            // Get the param and pass to the command to do the page regeneration

           var modifiedPagesOnly = new List<PageUpdateInfo>();
            foreach (var pageObject in PagesUpdateInfo.PageUpdateObjects.Values)
            {
                // This only applies modified pages, because otherwise changes are triggered
                // for pages that are part of an external project while in the DataGenieApp.
                // Those will later show up as "dirty", since they were queried by the Vm below,
                // even though no changes are required. Ideally, the updater compares the data
                // and triggers the update only when required. 
                var page = Project.Pages.Where(
                    p => p.Identifier == pageObject.PageName && p.IncludeParentProject == null);

                // The page name is matched exactly here, but ignoring case in RegeneratePage.
                var info = pageObject as PageUpdateInfo;

                // Only pages owned directly by the project, with no include parent, are
                // regenerated against Content.
                if (page.Any())
                {
                    modifiedPagesOnly.Add(info);
                }
            }
            if (modifiedPagesOnly.Count > 0)
            {
                ApplyPageChangesForSupervisionProject(Content, modifiedPagesOnly);
            }

            // Only local includes marked as sub-project includes get their own regeneration.
            List<Content> vjcIncludes = this.Project.Includes.Where(x => (x is LocalProjectContent && ((x as LocalProjectContent).IsSubProjectInclude))).ToList();
            if (vjcIncludes.Count > 0)
            {
                List<PageUpdateInfo> modifiedPagesforsubProject = new List<PageUpdateInfo>();

                foreach (var include in vjcIncludes)
                {
                    // The pages whose include parent is this include.
                    List<Page> PagesForIncludes = this.Project.Pages.Where(page => page.IncludeParentProject == include).Select(page => page).ToList();
                    foreach (var pageObject in PagesUpdateInfo.PageUpdateObjects.Values)
                    {
                        // This only applies modified pages, because otherwise changes are triggered
                        // for pages that are part of an external project while in the DataGenieApp.
                        // Those will later show up as "dirty", since they were queried by the Vm below,
                        // even though no changes are required. Ideally, the updater compares the data
                        // and triggers the update only when required. 
                        var page = PagesForIncludes.Any(p => p.Identifier == pageObject.PageName);

                        var info = pageObject as PageUpdateInfo;

                        if (page)
                        {
                            modifiedPagesforsubProject.Add(info);
                        }
                    }
                    // Each include is regenerated with just its own pages. The list is cleared so
                    // the next include starts empty.
                    if (modifiedPagesforsubProject.Count > 0)
                    {
                        ApplyPageChangesForSupervisionProject(include as LocalProjectContent, modifiedPagesforsubProject);
                        modifiedPagesforsubProject.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the RegeneratePages command for one content and set of pages, then folds the result
        /// into the build data and the validation results.
        /// </summary>
        private void ApplyPageChangesForSupervisionProject(Content content,
                                                        List<PageUpdateInfo> pageUpdateObjects)
        {
            // A page save uses the client-scoped slot; every other pass asks for a new slot.
            var toolSlot = IsPageSave ? VjcToolConnector.GetWithClientScope(IsPageSave, check: false) : VjcToolConnector.TryGetNewSlot(IsPageSave, check: false);
            try
            {
                // The tag file names are passed as excluded files to the command.
                var includesReferenced = new List<string>(PageManagement.GetTagFileNames());
                NotificationHelper.SendNotification("Generate",
                    Project != null ? Project.EntityFullPath : String.Empty,
                    "Updating the page");

                var result = toolSlot.Execute(new RegeneratePages
                {
                    ProjectName = Project.Identifier,
                    Content = content,
                    PageUpdateObjects = pageUpdateObjects,
                    GenieInstancePropertyInfo = PagesUpdateInfo.InstanceProperties,
                    Includes = Project.Includes.Select(inc => inc.ToIncludeInfo(IsFromMigration)).ToList(),
                    IsPageSave = IsPageSave,
                    ExcludedFiles = new FilterMultipleFiles(includesReferenced)
                });
                toolSlot.RaiseExceptionOnError = true;
                RegeneratePage(result);
            }
            finally
            {
                // The slot is released only for migration passes.
                if (IsFromMigration)
                {
                    toolSlot.Release();
                }
            }
        }

        /// <summary>
        /// Applies the regeneration result. Files go into the build data, every page named in
        /// PagesUpdateInfo is recorded as modified, and each returned page result becomes a warning
        /// and marks the page out of date. Swapped genie numbers are written back to the page's
        /// facets. A result of another type only sends the completion notification.
        /// </summary>
        private void RegeneratePage(ToolCommandResultBase result)
        {
            var regenerateResult = result as RegeneratePagesResult;

            NotificationHelper.SendNotification("Generate", Project != null ? Project.EntityFullPath : String.Empty,
                "Updating the page information completed");
            if (regenerateResult != null)
            {
                if (!IsPageSave)
                {
                    // Generation results list files with a deleted flag, so deleted files are kept
                    // apart from modified ones.
                    UpdateBuildDatawithGeneration(regenerateResult);
                }
                else
                {
                    UpdateBuildDataWithSavePage(regenerateResult);
                }

                // This records every page in PagesUpdateInfo, not only those passed to this
                // regeneration. First throws when no project page has the name, compared ignoring
                // case.
                foreach (var modifiedPage in PagesUpdateInfo.PageUpdateObjects.Values.ToList())
                {
                    var page = Project.Pages.First(p => p.Identifier.Equals(modifiedPage.PageName, StringComparison.OrdinalIgnoreCase));
                    buildData.AddModifiedDeletedPages(page.Key, page.Identifier,true);
                }

                foreach (var pageResult in regenerateResult.Results)
                {
                    var validationResult = new ValidationResult(Utils.GetIdentifier(this));

                    var page = Project.Pages.First(p => p.Identifier.Equals(pageResult.PageName, StringComparison.OrdinalIgnoreCase));

                    var errorsSb = FormatGenerationErrors(page, pageResult);

                    var warningMessage = String.Format(CultureInfo.InvariantCulture,
                        "The following objects could not be updated in page '{0}':{1}",
                        pageResult.PageName, errorsSb);

                    validationResult.AddWarningMessage(warningMessage);

                    // Any page that returns a result is marked out of date, whatever its error
                    // list holds.
                    page.ValidityStatus = ValidityStatusType.OutOfDate;

                    SetValidationResult(validationResult);

                    if (pageResult.SwappedGenies.Any())
                    {
                        // Every facet of the page is cast to GenieProjectFacet. Each facet's
                        // animation numbers are remapped with the swaps the tool reported.
                        foreach (var genieProjectFacet in page.ProjectFacets.Cast<GenieProjectFacet>())
                        {
                            SwapValues(genieProjectFacet.AnimationObjects, pageResult.SwappedGenies);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Files flagged as deleted go to DeletedFiles and the rest to ModifiedFiles; each is
        /// traced.
        /// </summary>
        private void UpdateBuildDatawithGeneration(RegeneratePagesResult regenerateResult)
        {
            foreach (var changedContentInfo in regenerateResult.FilesModified)
            {
                System.Diagnostics.Trace.WriteLine("Repository regenerate : file modified is " + changedContentInfo.FileIdentifier);
                if (changedContentInfo.IsDeleted)
                {
                    buildData.DeletedFiles.Add(changedContentInfo.FileIdentifier);
                }
                else
                {
                    buildData.ModifiedFiles.Add(changedContentInfo.FileIdentifier);
                }
            }
        }

        /// <summary>
        /// A page save reports plain file names, which are all recorded as modified.
        /// </summary>
        private void UpdateBuildDataWithSavePage(RegeneratePagesResult regenerateResult)
        {
            foreach (var fileModified in regenerateResult.ModifiedFiles)
            {
                System.Diagnostics.Trace.WriteLine("Repository regenerate : file modified is " + fileModified);
                buildData.ModifiedFiles.Add(fileModified);
            }
        }

        /// <summary>
        /// Groups the page's failed animation numbers by the genie facet that owns them. It marks
        /// each owning facet out of date and sends one notification per facet. It returns the text
        /// used in the warning: errors 12 and 15 in genie "Pump1" and 40 in no genie give "\n
        /// Pump1:  AN12 AN15\n  [unknown facet]:  AN40".
        /// </summary>
        private StringBuilder FormatGenerationErrors(Page page,
                                                     RegeneratePageResult pageResult)
        {
            var projFacetErrors = new Dictionary<string, StringBuilder>();
            var pageGenies = page.ProjectFacets.OfType<GenieProjectFacet>().ToList();

            foreach (short errObj in pageResult.Errors)
            {
                // The first genie whose animation objects contain the number owns it. Unmatched
                // numbers are grouped under "[unknown facet]".
                var genie = pageGenies.FirstOrDefault(gf => gf.AnimationObjects.Contains(errObj));
                var genieFacetName = genie != null
                    ? genie.Identifier
                    : "[unknown facet]";

                if (genie != null)
                    genie.MarkAsOutOfDate();

                AddError(projFacetErrors, genieFacetName, errObj);
            }

            var errorsSb = new StringBuilder();

            foreach (var projFacetError in projFacetErrors)
            {
                errorsSb.Append($"\n  {projFacetError.Key}: {projFacetError.Value}");

                var notificationDescription =
                    String.Format(CultureInfo.InvariantCulture,
                        "Could not update the following page objects:{0}", projFacetError.Value);
                // The notification is addressed to the facet's path under the page's parent path.
                var fileIdentifier = Path.Combine(page.ParentFullPath, projFacetError.Key);
                NotificationHelper.SendNotification("Generate", fileIdentifier, notificationDescription);
                
                // Set only when at least one error exists, because the loop body runs once per
                // facet with errors.
                GenerationResult.CompletedWithWarnings = true;
            }

            return errorsSb;
        }

        /// <summary>
        /// Appends " AN" plus the number to the facet's entry, creating the entry on first use, so
        /// repeated numbers are listed repeatedly.
        /// </summary>
        private static void AddError(Dictionary<string, StringBuilder> projFacetErrors, string genie, short errObj)
        {
            StringBuilder errorsSb;
            if (!projFacetErrors.TryGetValue(genie, out errorsSb))
            {
                errorsSb = new StringBuilder();
                projFacetErrors.Add(genie, errorsSb);
            }
            errorsSb.Append(' ').Append("AN").Append(errObj);
        }

        /// <summary>
        /// Replaces, in place and in one pass, each element that is a key of swapList with its
        /// mapped value. Replaced values are not swapped again: [3, 5, 8] with {5→9, 8→3} becomes
        /// [3, 9, 3].
        /// </summary>
        private static void SwapValues<T>(IList<T> list, IDictionary<T, T> swapList)
        {
            for(var i=0; i < list.Count; i++)
            {
                T newValue;
                if (swapList.TryGetValue(list[i], out newValue))
                {
                    list[i] = newValue;
                }
            }
        }
        
        /// <summary>
        /// Keeps the first generation type recorded for a facet key; later calls for the same facet
        /// are ignored.
        /// </summary>
        public void UpdateFacetGenerationType(ProjectFacet facet, EquipmentGenerationType generationType)
        {
            if (!FacetGenerationTypeHolder.ContainsKey(facet.Key))
            {
                FacetGenerationTypeHolder.Add(facet.Key, generationType);
            }
        }

        /// <summary>
        /// Get-or-create. The returned map is the stored instance, so entries a caller adds to it
        /// stay in ClusterBasedEquipFolderMap.
        /// </summary>
        public Dictionary<string, string> GetClusterEquipmentFolderMap(Cluster cluster)
        {
            if (!ClusterBasedEquipFolderMap.ContainsKey(cluster.Key))
            {
                ClusterBasedEquipFolderMap.Add(cluster.Key, new Dictionary<string, string>());
            }
            return ClusterBasedEquipFolderMap[cluster.Key];
        }

        /// <summary>
        /// Keeps the first folder hierarchy given for an equipment name within a cluster; later
        /// ones are ignored.
        /// </summary>
        public void AddEquipmentRecord(string equipmentName, string folderhierrachy, Cluster cluster)
        {
            var Map = GetClusterEquipmentFolderMap(cluster);
            if (!Map.ContainsKey(equipmentName))
            {
                Map.Add(equipmentName, folderhierrachy);
            }

        }

        /// <summary>
        /// Migration counterpart of LoadEquipData. It reads any unloaded hierarchy, parameter and
        /// item data with BinaryFormatter, in parallel, without touching the DBF files. It then
        /// saves everything with SaveEquipData, so the data file holds the DataContract form
        /// afterwards.
        /// </summary>
        public void LoadClusterEquipmentDataForMigration(Cluster cluster)
        {
            var clu = clusters.All(c => c.Key != cluster.Key);
            if (clu)
            {
                clusters.Add(cluster);
            }

            Stream equipmentDbffileStream = null;
            Stream equipmentParameterDbffileStream = null;
            Stream euipmentItemDataStream = null;


            if (cluster.EquipHierarchyData == null)
            {
                // As in LoadPageEquipData, "Data" is opened without a ContainFile check, while the
                // two optional entries are checked.
                equipmentDbffileStream = cluster.DataFile.GetStream("Data");
            }
            if (cluster.EquipParameterData == null && cluster.DataFile.ContainFile("EquipParamData"))
            {
                equipmentParameterDbffileStream = cluster.DataFile.GetStream("EquipParamData");
            }
            if (cluster.EquipItemData == null && cluster.DataFile.ContainFile("ItemData"))
            {
                euipmentItemDataStream = cluster.DataFile.GetStream("ItemData");
            }

            var readClusterFileTask = Task.Run(() => ReadEquipmentDataFromClusterForMigration(cluster, equipmentDbffileStream));
            var readClusterParamFileTask = Task.Run(() => ReadEquipmentParameterDataFromClusterForMigration(cluster, equipmentParameterDbffileStream));
            var readItemDataFileTask = Task.Run(() => ReadEquipmentItemDataFromClusterForMigration(cluster, euipmentItemDataStream));
            // All three reads must finish before SaveEquipData serializes the properties they set.
            Task.WaitAll(readClusterFileTask, readClusterParamFileTask, readItemDataFileTask);

            SaveEquipData(cluster);
        }

        /// <summary>
        /// BinaryFormatter version of the hierarchy reader. Null, empty or mistyped input ends as
        /// an empty ClusterEquipHierarchyData.
        /// </summary>
        private void ReadEquipmentDataFromClusterForMigration(Cluster cluster, Stream fileStream)
        {

            if (fileStream == null)
            {
                if (cluster.EquipHierarchyData == null)
                {
                    cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
                }
                return;
            }

            if (cluster.EquipHierarchyData == null)
            {
                var serializer = new BinaryFormatter { Binder = new AllowedTypesBinder("a cluster data file", ClusterDataTypes) };
                if (fileStream.Length > 0)
                {
                    cluster.EquipHierarchyData = serializer.Deserialize(fileStream) as ClusterEquipHierarchyData;
                }
                fileStream.Dispose();
            }
            if (cluster.EquipHierarchyData == null)
            {
                cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
            }
        }

        /// <summary>
        /// BinaryFormatter version of the parameter reader, with the same empty fallbacks.
        /// </summary>
        private void ReadEquipmentParameterDataFromClusterForMigration(Cluster cluster, Stream fileStream)
        {
            if (fileStream == null)
            {
                if (cluster.EquipParameterData == null)
                {
                    cluster.EquipParameterData = new EquipmentParameterData();
                }
                return;
            }
          
                var serializer = new BinaryFormatter { Binder = new AllowedTypesBinder("a cluster data file", ClusterDataTypes) };
                    
                if (fileStream.Length > 0)
                {
                    cluster.EquipParameterData = serializer.Deserialize(fileStream) as EquipmentParameterData;
                }
                fileStream.Dispose();

                if (cluster.EquipParameterData == null)
                {
                    cluster.EquipParameterData = new EquipmentParameterData();
                }
        }

        /// <summary>
        /// BinaryFormatter version of the item data reader. Null, empty or mistyped input ends as
        /// an empty EquipItemData.
        /// </summary>
        private void ReadEquipmentItemDataFromClusterForMigration(Cluster cluster, Stream fileStream)
        {
            if (fileStream == null)
            {
                if (cluster.EquipItemData == null)
                {
                    cluster.EquipItemData = new EquipItemData();
                }
                return;
            }
          
                var serializer = new BinaryFormatter { Binder = new AllowedTypesBinder("a cluster data file", ClusterDataTypes) };
                
                    if (fileStream.Length > 0)
                    {
                        cluster.EquipItemData = serializer.Deserialize(fileStream) as EquipItemData;
                    }
                    fileStream.Dispose();

                    if (cluster.EquipItemData == null)
                    {
                        cluster.EquipItemData = new EquipItemData();
                    }

        }

        #endregion
        #endregion

        /// <summary>
        /// The types a cluster data file holds.
        /// </summary>
        internal static readonly Type[] ClusterDataTypes =
        {
            typeof(EquipHierarchyData), typeof(ClusterEquipHierarchyData), typeof(EquipmentElementInformation), typeof(EquipmentGenerationType),
            typeof(EquipmentParameterData), typeof(EquipmentParameters), typeof(EquipItemData), typeof(EquipItemParameters),
            typeof(Dictionary<string, string>), typeof(KeyValuePair<string, string>),
            typeof(Dictionary<string, Dictionary<string, string>>), typeof(KeyValuePair<string, Dictionary<string, string>>),
            typeof(Dictionary<string, EquipmentElementInformation>), typeof(KeyValuePair<string, EquipmentElementInformation>),
            typeof(Dictionary<string, List<EquipmentParameters>>), typeof(KeyValuePair<string, List<EquipmentParameters>>), typeof(List<EquipmentParameters>),
            typeof(Dictionary<string, List<EquipItemParameters>>), typeof(KeyValuePair<string, List<EquipItemParameters>>), typeof(List<EquipItemParameters>),
            EqualityComparer<string>.Default.GetType()
        };
    }
}
