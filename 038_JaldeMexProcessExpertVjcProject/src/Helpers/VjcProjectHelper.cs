/*
 * Keeps a project model and its generated files in step. It merges pending page edits into stored
 * page content, reads page lists from CSV files, builds equipment and equipment-parameter update
 * tables and records, works out which cluster a genie or data facet belongs to, and queues genie
 * parameter changes for pages. Most methods share state through a VjcBulkUpdate:
 * DataGenieFacetHolder caches facet lookups per instance key, GenieClusterMapping records the
 * cluster chosen for each instance key, PagesUpdateInfo collects page objects and instance
 * properties, and the equipment update tables gather records. Each Cluster's EquipHierarchyData
 * and EquipParameterData are filled on demand through LoadEquipData before they are read. Settings
 * files of the generated project are changed on disk through Tools types and then added back to
 * the generated content.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Connector;
    using Connector.VmCommands;
    using Data;
    using FoundationEssentials;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Generators;
    using Instantiation;
    using ProcessExpert.Application;
    using ProcessExpert.Project;
    using ProcessExpert.Solver;
    using Repository;
    using Source.Helpers;
    using Tools.Dbf;
    using Common = Common;

    /// <summary>
    /// Helper Functions required for VJCProject
    /// </summary>
    public static class VjcProjectHelper
    {
        /// <summary>
        /// Citect ini file configuration path
        /// </summary>
        public static string ConfigPath = @"C:\ProgramData\AVEVA Plant SCADA 2020 R2\Config\citect.ini";

        /// <summary>
        /// Cictect bin path
        /// </summary>
        public static string BinPath = @"C:\Program Files (x86)\AVEVA Plant SCADA\Bin\";

        #region Internals

        /// <summary>
        /// Step run before refinement of a whole project. It only forwards to UpdatePagesinCitect,
        /// so every pending page container of the project is merged and then dropped.
        /// </summary>
        internal  static void ProjectBeforeRefinement(VjcProject vjcProject)
        {
            UpdatePagesinCitect(vjcProject);
        }

        #endregion

        /// <summary>
        /// Item names should follow regex rule
        /// </summary>
        public static Regex ItemNameValidationRegularExpression
        {
            // A new Regex is built on each read. The pattern is anchored at both ends and needs at
            // least one character, each a letter, digit, underscore or backslash. "Pump_01" and
            // "Area\Pump" match, while "Pump-01", "Pump 01" and the empty string do not.
            get
            {
                return new Regex(@"^[a-zA-Z0-9_\\]+$");
            }
        }
        /// <summary>
        /// Builds a new Regex on each read from the pattern kept in VjcKeywordsSpecification; what
        /// it matches is set there, not here.
        /// </summary>
        public static Regex CicodeExpression
        {
            get
            {
                return new Regex(VjcKeywordsSpecification.CicodeExpression);
            }
        }

        /// <summary>
        /// Merges each pending page container of the project into its page's stored content and
        /// then removes the container. A container is removed whether its merge worked or not, so a
        /// failed merge is only logged and a later call no longer sees that container.
        /// </summary>
        public static void UpdatePagesinCitect(VjcProject vjcProject)
        {
            IList<PagePendingContainer> pendingContainers = vjcProject.PagePendingContainers;

#pragma warning disable SA1118 // Parameter must not span multiple lines
            // The loop walks a copy made by ToList because RemovePendingContainer takes items out
            // of this same list inside the loop. Enumerating the live list while it changes would
            // throw InvalidOperationException.
            foreach (PagePendingContainer pagePendingContainer in pendingContainers.ToList())
            {
                try
                {
                    // The page is opened by the key the container holds. If that key does not
                    // resolve, or anything later in this try block throws, control goes to the
                    // catch below.
                    Page page =
                        ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.Open<Page>(
                            pagePendingContainer.PageKey);

                    // GetPendingConatinerFiles supplies a map of relative file names to the paths
                    // of edited files. The merge moves each file that has a path, so those files
                    // are gone from their old locations once it returns.
                    MergePagePendingContainerFiles(page, pagePendingContainer.GetPendingConatinerFiles());

                    ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.Logger.Info(
                        CultureInfo.InvariantCulture,
                        "Page {0} merged successfully",
                        page.Identifier);
                }
                catch (Exception)
                {
                    // Any exception from opening or merging ends up here as one error entry with
                    // the page key. The loop then goes on with the next container instead of
                    // stopping.
                    ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.Logger.Error(
                        CultureInfo.InvariantCulture,
                        "Could not find Page with PageKey {0}",
                        pagePendingContainer.PageKey);
                }

                // Runs after both the success and the failure path, so every container visited is
                // removed from the project and evicted.
                RemovePendingContainer(vjcProject, pagePendingContainer);
            }

            #pragma warning restore SA1118 // Parameter must not span multiple lines
        }

        /// <summary>
        /// Extension that yields the container's I/O devices except CicodeIoDevice and DiskIoDevice
        /// instances. Subclasses of those two are left out as well, since the is test matches
        /// derived types. The Where is lazy, so the filter runs again each time the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<IoDevice> GetNormalIoDevices(this TagContainer container)
        {
            return container.IoDevices.Where(x => !(x is CicodeIoDevice || x is DiskIoDevice));
        }

        /// <summary>
        /// Merges only this page's pending container, if the project has one, and then clears the
        /// container edit session kept under the project key. When CheckPagePendingContainer is
        /// false nothing changes, not even the edit session.
        /// </summary>
        public static void UpdatePageBeforeRefinment(VjcProject vjcProject, Page page)
        {
            if (vjcProject.CheckPagePendingContainer(page.Key))
            {
                PagePendingContainer pagePendingContainer = vjcProject.GetPagePendingContainer(page.Key);
                MergePagePendingContainerFiles(page, pagePendingContainer.GetPendingConatinerFiles());
                // The container is looked up again after the merge, and it is this second lookup
                // that gets removed. RemovePendingContainer does nothing when it is given null.
                PagePendingContainer currentPagePendingContainer = vjcProject.GetPagePendingContainer(page.Key);
                RemovePendingContainer(vjcProject, currentPagePendingContainer);
                ContainerEditSession.Clear(vjcProject.Key);
            }
        }

        /// <summary>
        /// Checks only the first line of the file and never reads the data rows. The error string
        /// is written only when the header fails, so on success the caller's value stays as it was.
        /// The file must exist, or the StreamReader constructor throws FileNotFoundException.
        /// </summary>
        public static bool ValidatePageCsvFile(string csvFilePath, ref string error)
        {
            bool isValidFile = true;
            // The using block closes the reader on every path, including a throw from ReadLine or
            // Split.
            using (var reader = new StreamReader(csvFilePath))
            {
                var header = reader.ReadLine().Split(',');
                // With ||, the template is rejected when either header is wrong, and only the
                // first header is compared without regard to case. A header with one column throws
                // once the first test is false, and an empty file throws on ReadLine.
                if (!header[0].Equals("Page Name", StringComparison.OrdinalIgnoreCase) ||
                    !(header[1].Equals("Page Description")))
                {
                    error = "Csv file template is incorrect";
                    isValidFile = false;
                }
            }

            return isValidFile;
        }

        /// <summary>
        /// Returns one PageInformation per data row, taking column 0 as the name and column 1 as
        /// the description after trimming each. The header line is skipped without any check here;
        /// ValidatePageCsvFile does that check on its own.
        /// </summary>
        public static List<PageInformation> GetPagesInformationFromCsvFile(string csvFilePath)
        {
            var pageList = new List<PageInformation>();
            using (var reader = new StreamReader(csvFilePath))
            {
                reader.ReadLine(); // skip header
                string nextLine;
                // Reading stops at the end of the file or at the first empty line, whichever comes
                // first, so rows after a blank line are never read. A line holding only spaces is
                // not empty and is processed.
                while (string.IsNullOrEmpty(nextLine = reader.ReadLine()) == false)
                {
                    // The split honours no quotes. A row "P1, Main, north" gives ["P1", "Main",
                    // "north"], so the description becomes "Main" and the rest is dropped. A row
                    // with no comma gives one value, and values[1] then throws
                    // IndexOutOfRangeException unless values[0] is empty.
                    string[] values = nextLine.Split(',').Select(x => x.Trim()).ToArray();
                    // Rows whose first column is empty after trimming, such as ",Some text", are
                    // skipped rather than added.
                    if (!string.IsNullOrEmpty(values[0]))
                    {
                        pageList.Add(new PageInformation(values[0], values[1]));
                    }
                }
            }

            return pageList;
        }

        /// <summary>
        /// Turns a null description into an empty string before passing it on. The name is passed
        /// as it was read, and the third argument to the project's CreatePage is fixed at false.
        /// </summary>
        public static Page CreatePage(PageInformation pageInformation, VjcProject vjcProject)
        {
            string pageDescription = string.Empty;

            if (!string.IsNullOrEmpty(pageInformation.PageDescription))
            {
                pageDescription = pageInformation.PageDescription;
            }

            return vjcProject.CreatePage(pageInformation.PageName, pageDescription, false);
        }

        /// <summary>
        /// Null is ignored. Otherwise the container is taken out of the project's list first and
        /// then evicted.
        /// </summary>
        public static void RemovePendingContainer(VjcProject vjcProject, PagePendingContainer pagePendingContainer)
        {
            if (pagePendingContainer != null)
            {
                vjcProject.PagePendingContainers.Remove(pagePendingContainer);
                pagePendingContainer.Evict();
            }
        }

        /// <summary>
        /// Merges edited page files into the page's stored content in four steps. First the edited
        /// files are moved into a fresh temporary folder, and PROJECT.CIT is added there. Then the
        /// page is imported from that folder into the project beside the page's PROJECT.CIT, and
        /// each page file found in that project folder is added back to the page content. The
        /// finally block removes the temporary folder on success and on failure. Entries of
        /// filesModified map a relative file name to the full path of its edited copy.
        /// </summary>
        public static void MergePagePendingContainerFiles(Page page, Dictionary<string, string> filesModified)
        {
            // The import target is named after the page's IncludeParentProject when it is set, and
            // after the generated content of the page's parent otherwise. Both tool projects below
            // use this identifier.
            LocalProjectContent projectContent = page.IncludeParentProject == null
                                                              ? page.Parent.Generated
                                                              : page.IncludeParentProject;
            string defaultIncludeParentFromIdentifier = projectContent.Identifier;

            // The folder of the page content's PROJECT.CIT is where the import writes and where
            // files are published back from. A null DirectoryName becomes an empty path.
            FileInfo projectFile = page.Content.GetFile("PROJECT.CIT");
            string targetFolderPath = projectFile.DirectoryName ?? string.Empty;
            var defaultIncludeParentVjcProject = new Tools.VjcProject(defaultIncludeParentFromIdentifier, targetFolderPath);

            // Copy updated page files to a new temporary directory
            string tempContent = Path.Combine(FoundationUtils.Configuration.Folders.Temporary, Guid.NewGuid().ToString());

            try
            {
                // The folder name holds a new Guid, so the folder is not expected to exist; this
                // delete only clears a leftover folder with the same name.
                if (Directory.Exists(tempContent))
                {
                    Directory.Delete(tempContent, true);
                }

                // Entries with a null or empty source path are skipped, so a file listed without
                // an edited copy is left out of the import.
                foreach (var fileEntry in filesModified.Where(f => !string.IsNullOrEmpty(f.Value)))
                {
                    // The key is combined under the temporary folder, so a key such as
                    // "sub\name.ext" lands in a subfolder, which the next lines create if it is
                    // missing.
                    var targetFile = Path.Combine(tempContent, fileEntry.Key);

                    var targetFileFolder = Path.GetDirectoryName(targetFile) ?? string.Empty;
                    if (!Directory.Exists(targetFileFolder))
                    {
                        Directory.CreateDirectory(targetFileFolder);
                    }

                    // A file ending in the extension ".$pgdbfhk" is stored without it.
                    // Path.ChangeExtension with null removes only the last extension, so
                    // "sub\name.ext.$pgdbfhk" becomes "sub\name.ext". The match ignores case.
                    if (".$pgdbfhk".Equals(Path.GetExtension(targetFile), StringComparison.OrdinalIgnoreCase))
                    {
                        targetFile = Path.ChangeExtension(
                            targetFile,
                            null);
                    }

                    // The edited file is moved, not copied, so nothing is left at its source path
                    // after this step. An older file at the target is replaced.
                    MoveWithReplace(fileEntry.Value, targetFile);
                }

                // copy the project file only if not exists
                string projectFileToCopyTo = Path.Combine(tempContent, "PROJECT.CIT");
                // PROJECT.CIT from the page content is copied only when none of the moved files
                // already supplied one. An edited PROJECT.CIT in filesModified therefore takes
                // precedence.
                if (!File.Exists(projectFileToCopyTo))
                {
                    File.Copy(projectFile.FullName, projectFileToCopyTo);
                }

                // Import the page to the original project
                var projectToImportCitedVjcProject = new Tools.VjcProject(defaultIncludeParentFromIdentifier, tempContent);
                // The page to import is read from the temporary folder, under the same project
                // identifier as the target.
                var pageToImport = new Tools.Page(projectToImportCitedVjcProject, page.Identifier);

                // The page's file name list is built once and used twice: first to request each
                // file from the page content, then to publish the results back.
                IEnumerable<string> fileNames = Tools.Page.EnumerateFileNames(page.Identifier);

                foreach (string fileName in fileNames)
                {
                    // Each page file is requested from the page content before the import runs;
                    // the returned FileInfo is discarded.
                    page.Content.GetFile(fileName);
                }

                // Imports the page from the temporary project into the project in
                // targetFolderPath, the folder holding the page content's PROJECT.CIT.
                defaultIncludeParentVjcProject.ImportPage(pageToImport);

                // Publish the entire Page back to the repository
                foreach (string fileName in fileNames)
                {
                    // Only files that exist in the target folder after the import are added back.
                    // A name with no file there is skipped, and this loop leaves the content's
                    // entry for it unchanged.
                    var file = Path.Combine(targetFolderPath, fileName);

                    if (File.Exists(file))
                    {
                        page.Content.AddFile(fileName, file);
                    }
                }
            }
            finally
            {
                // Runs even when a move, copy or import throws, so the temporary folder does not
                // outlive the call. An exception thrown by this delete would replace the one
                // already in flight.
                if (Directory.Exists(tempContent))
                {
                    Directory.Delete(tempContent, true);
                }
            }
        }

        /// <summary>
        /// The two-argument File.Move throws IOException when the target exists, so an existing
        /// target is deleted first. Between the delete and the move, the target is briefly absent.
        /// </summary>
        private static void MoveWithReplace(string sourceFileName, string destFileName)
        {
            if (File.Exists(destFileName))
            {
                File.Delete(destFileName);
            }

            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// Returns the "equip" update table of the bulk update with its key columns set to NAME and
        /// SOCOID, so its records are keyed by that pair. The key collection is replaced on each
        /// call.
        /// </summary>
        public static Tools.UpdateTable GetEquipmentTable(VjcBulkUpdate updates)
        {
            Tools.UpdateTable equipmentTable = updates.GetUpdateTable("equip");
            equipmentTable.TableKey = new DbfKeyCollection
            {
                "NAME"
                    , "SOCOID"
            };
            return equipmentTable;
        }

        /// <summary>
        /// Same pattern for the "eqparam" table, keyed by the three columns NAME, CLUSTER and EQUIP
        /// together.
        /// </summary>
        public static Tools.UpdateTable GetEquipmentParameterTable(VjcBulkUpdate updates)
        {
            Tools.UpdateTable equipmentTable = updates.GetUpdateTable("eqparam");
            equipmentTable.TableKey = new DbfKeyCollection
            {
                "NAME"
                    , "CLUSTER"
                    , "EQUIP"
            };
            return equipmentTable;
        }

        /// <summary>
        /// Builds one equipment row with the columns NAME, CLUSTER, AREA, COMMENT and SOCOID. AREA
        /// and COMMENT take the value of the first exposed parameter named "$Area" or
        /// "$Description", and are null when the instance has none. SOCOID is the decimal text of
        /// soCoId.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.NamingRules",
            "SA1305:FieldNamesMustNotUseHungarianNotation",
            Justification = "Reviewed. Suppression is OK here.")]
        public static Dictionary<string, string> CreateRecord(string equipName, string clusterName, Instance instance, long soCoId)
        {
            var rec = new Dictionary<string, string>
            {
                { "NAME"
                    , equipName },
                { "CLUSTER"
                    , clusterName }
            };

            // The query is lazy. FirstOrDefault on the following line runs it and stops at the
            // first match, so a second "$Area" parameter is ignored.
            var area = instance.ExposedParameters.Where(a => a.Identifier == "$Area").Select(a => a.Value);

            rec.Add("AREA", area.FirstOrDefault());

            var comment = instance.ExposedParameters.Where(a => a.Identifier == "$Description").Select(a => a.Value);

            rec.Add("COMMENT", comment.FirstOrDefault());
            // string.Format gets an already formatted string here, so the value is
            // soCoId.ToString(); 42 gives "42".
            rec.Add("SOCOID", string.Format(CultureInfo.InvariantCulture, soCoId.ToString()));
            return rec;
        }

        /// <summary>
        /// Finds the cluster a genie facet belongs to and records choices in
        /// updates.GenieClusterMapping. A facet that cannot generate uses its own ClusterKey when
        /// that matches a cluster of the parent project. Otherwise the data facets of the same
        /// instance in the clusters' tag containers decide. When no cluster is found the result is
        /// null, though mapping entries may already have been written during the scan.
        /// </summary>
        public static Cluster GetClusterNameForGenie(this GenieProjectFacet projectFacet, InstanceFacet instanceFacet, VjcProject parentProject, VjcBulkUpdate updates, bool isCallFromProjectImport = false)
        {
            Cluster cluster = null;

            IList<InstanceFacet> dataInstanceFacets = null;

            // For a facet that can generate, or when its ClusterKey matches no cluster, cluster
            // stays null and the scan below runs. When the ClusterKey does match, the method
            // returns that cluster without touching GenieClusterMapping.
            if (!projectFacet.CanGenerate())
            {
                cluster = parentProject == null
                    ? null
                    : parentProject.Clusters.FirstOrDefault(x => x.Key == projectFacet.ClusterKey);
            }

            if (cluster == null)
            {
                if (instanceFacet != null)
                {
                    // Collects the enabled facets of the instance whose template is a data
                    // template; they are compared with the data facets found in clusters below. If
                    // instanceFacet is null, or its instance is not an ApplicationInstance, the
                    // list stays null, and only the branch for a null InstanceFacet can return
                    // early.
                    var instance = instanceFacet.Instance as ApplicationInstance;
                    dataInstanceFacets = instance == null
                                                ? null
                                                : instance.Facets.Where(
                                                    facet => facet.IsEnabled && facet.Template is Templatization.Data).ToList();
                }
            }

            if (cluster == null)
            {
                IList<Cluster> parentClusters;

                // From a project import the clusters are scanned last to first, and since the
                // first match returns, a later cluster wins over an earlier one. Example: clusters
                // A and B both holding a matching enabled data facet give B on import and A
                // otherwise.
                if (isCallFromProjectImport)
                {
                    parentClusters = parentProject == null
                        ? null
                        : parentProject.Clusters.Reverse().ToList();
                }
                else
                {
                    parentClusters = parentProject?.Clusters;
                }

                if (parentClusters != null)
                {
                    foreach (Cluster parentCluster in parentClusters)
                    {
                        foreach (TagContainer container in parentCluster.Tags)
                        {
                            // Only facets of the same instance whose GenerationState is not the
                            // default are looked at. Facets still in the default state play no
                            // part.
                            foreach (ProjectFacet dataProjectFacet in
                                container.ProjectFacets.Where(
                                    x => x.InstanceKey == projectFacet.InstanceKey && x.GenerationState != default(ProcessExpert.Project.GenerationState)))
                            {
                                // A data facet with no InstanceFacet is handed to
                                // GetClusterForDeletedInstance. The mapping records the cluster
                                // being scanned, and the method returns at once even if that
                                // lookup gave null.
                                if (dataProjectFacet.InstanceFacet == null)
                                {
                                    // When the facet is a DataProjectFacet, this lookup gives the
                                    // parent cluster of its tag container, which is the cluster
                                    // being scanned.
                                    cluster = GetClusterForDeletedInstance(dataProjectFacet, parentProject, updates);
                                    if (!updates.GenieClusterMapping.ContainsKey(dataProjectFacet.InstanceKey))
                                    {
                                        updates.GenieClusterMapping.Add(dataProjectFacet.InstanceKey, parentCluster.Key);
                                    }
                                    else
                                    {
                                        updates.GenieClusterMapping[dataProjectFacet.InstanceKey] = parentCluster.Key;
                                    }

                                    return cluster;
                                }

                                // A data facet found among the instance's enabled data facets
                                // settles the answer: its cluster is returned and stored in the
                                // mapping.
                                if (dataInstanceFacets != null && dataInstanceFacets.Contains(dataProjectFacet.InstanceFacet))
                                {
                                    cluster = parentCluster;
                                    if (!updates.GenieClusterMapping.ContainsKey(dataProjectFacet.InstanceKey))
                                    {
                                        updates.GenieClusterMapping.Add(dataProjectFacet.InstanceKey, parentCluster.Key);
                                    }
                                    else
                                    {
                                        updates.GenieClusterMapping[dataProjectFacet.InstanceKey] = parentCluster.Key;
                                    }

                                    return cluster;
                                }
                                
                                // A matching data facet that is not tied to the instance still
                                // moves the mapping to this cluster, and the scan goes on. With no
                                // early return, the mapping ends at the last such cluster scanned
                                // and the method returns null.
                                if (!updates.GenieClusterMapping.ContainsKey(dataProjectFacet.InstanceKey))
                                {
                                    updates.GenieClusterMapping.Add(dataProjectFacet.InstanceKey, parentCluster.Key);
                                }
                                else
                                {
                                    updates.GenieClusterMapping[dataProjectFacet.InstanceKey] = parentCluster.Key;
                                }
                            }
                        }
                    }
                }
            }

            return cluster;
        }

        /// <summary>
        /// Finds the cluster of a facet whose instance may no longer exist. A DataProjectFacet
        /// gives the parent cluster of its tag container. A GenieProjectFacet gives the first
        /// cluster, in project order, whose InstanceFolderMap holds the instance facet key, the
        /// facet key or the instance key as a string; missing equipment data is loaded first. Any
        /// other facet type, or no match, gives null.
        /// </summary>
        public static Cluster GetClusterForDeletedInstance(ProjectFacet facet, ProcessExpert.Project.Project parentProject, VjcBulkUpdate updates)
        {
            if (facet is DataProjectFacet)
            {
                // The data facet's parent must be a TagContainer. Otherwise the as cast gives null
                // and reading its Parent throws.
                return ((facet.Parent as TagContainer).Parent);
            }

            if (facet is GenieProjectFacet)
            {
                foreach (Cluster cluster in (parentProject as VjcProject).Clusters)
                {
                    if (cluster.EquipHierarchyData == null)
                    {
                        updates.LoadEquipData(cluster);
                    }

                    // && binds tighter than ||, so the test is three alternatives, each guarded
                    // against null hierarchy data. The instance facet key is tried only when an
                    // instance facet exists. Example: a facet with key 12 and instance key 7
                    // matches a map holding "7".
                    if (facet.InstanceFacet != null && cluster.EquipHierarchyData != null && cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(facet.InstanceFacet.Key.ToString()) ||
                        cluster.EquipHierarchyData != null && cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(facet.Key.ToString()) ||
                        cluster.EquipHierarchyData != null && cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(facet.InstanceKey.ToString()))
                    {
                        return cluster;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True only when the element has a parameter named "Disable" (the name is matched
        /// case-sensitively) whose string value is "false" in any letter case. A missing parameter,
        /// a blank value, "false " with a trailing space or any other text gives false.
        /// </summary>
        public static bool CanGenerate(ParticipantElement element)
        {
            Parameter disableParameter =
             element.Parameters.FirstOrDefault(param => param.Identifier.Equals("Disable"));
            return !string.IsNullOrWhiteSpace(disableParameter?.GetStringValue())
                   && disableParameter.GetStringValue().Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses MEF to build a container over the catalogs from CatalogProvider.AssemblyCatalogs
        /// and to fill the generator's imports through ComposeParts. If an import cannot be
        /// satisfied, composition throws and the exception reaches the caller.
        /// </summary>
        public static void ComposeGeneratorParts(object generator)
        {
            AggregateCatalog aggregateCatalog = CatalogProvider.AssemblyCatalogs;
            var container = new CompositionContainer(aggregateCatalog);
            AttributedModelServices.ComposeParts(container, generator);
        }

        /// <summary>
        /// Extension that returns the page facets sharing this facet's instance key whose
        /// GenerationState is not the default, and caches them per instance key in
        /// vjcBulkUpdate.DataGenieFacetHolder. A non-empty cached list is returned directly. An
        /// empty result does not count as a hit, so the next call scans all pages again.
        /// </summary>
        public static List<SupervisionProjectFacet> GetGenieProjectFacets(this SupervisionProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            var genieProjectFacets = new List<SupervisionProjectFacet>();

            if (vjcBulkUpdate.DataGenieFacetHolder.ContainsKey(projectFacet.InstanceKey))
            {
                var holder = vjcBulkUpdate.DataGenieFacetHolder[projectFacet.InstanceKey];

                if (holder.GenieProjectFacets.Any())
                {
                    return holder.GenieProjectFacets;
                }
            }

            // The facet's parent project must be a VjcProject. Pages are scanned in project order,
            // and their matching facets are appended in that order.
            foreach (Page page in (projectFacet.Parent.ParentProject as VjcProject).Pages)
            {
                var pageGenieFacets =
                    page.ProjectFacets.Where(
                        x => x.InstanceKey == projectFacet.InstanceKey && x.GenerationState != default(ProcessExpert.Project.GenerationState));
                if (pageGenieFacets.Any())
                {
                    genieProjectFacets.AddRange(pageGenieFacets.Cast<SupervisionProjectFacet>());
                }
            }

            // A holder is created for the instance key on the first miss, so a later call finds it
            // even while its lists are empty.
            if (!vjcBulkUpdate.DataGenieFacetHolder.ContainsKey(projectFacet.InstanceKey))
            {
                vjcBulkUpdate.DataGenieFacetHolder.Add(projectFacet.InstanceKey, new DataGenieFacetHolder(projectFacet.InstanceKey));
            }

            // Results are passed to AddGenieProjectFacets, and how the holder combines them with
            // what it already held is decided there.
            vjcBulkUpdate.DataGenieFacetHolder[projectFacet.InstanceKey].AddGenieProjectFacets(genieProjectFacets);
            return genieProjectFacets;
        }

        /// <summary>
        /// Narrows the cached lookup to facets in the Generated state. The filtered list is a new
        /// one, so the cached list is not changed.
        /// </summary>
        public static List<SupervisionProjectFacet> GetGenieProjectFacetswithGeneratedState(SupervisionProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            List<SupervisionProjectFacet> genieProjectFacets = GetGenieProjectFacets(projectFacet, vjcBulkUpdate);
            return genieProjectFacets.Where(x => x.GenerationState == ProcessExpert.Project.GenerationState.Generated).ToList();
        }

        /// <summary>
        /// Same caching scheme as GetGenieProjectFacets, but over the tag containers of all
        /// clusters of the project, scanned cluster by cluster. Results are stored through
        /// AddDataProjectFacets in the same holder, so the data and genie lookups for one instance
        /// key share one DataGenieFacetHolder.
        /// </summary>
        public static List<SupervisionProjectFacet> GetDataProjectFacets(ProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            var dataProjectFacets = new List<SupervisionProjectFacet>();

            if (vjcBulkUpdate.DataGenieFacetHolder
.ContainsKey(projectFacet.InstanceKey))
            {
                var holder = vjcBulkUpdate.DataGenieFacetHolder[projectFacet.InstanceKey];

                if (holder.DataProjectFacets.Any())
                {
                    return holder.DataProjectFacets;
                }
            }

            VjcProject vjcProject = projectFacet.Parent.ParentProject as VjcProject;

            foreach (Cluster cluster in vjcProject.Clusters)
            {
                foreach (TagContainer container in cluster.Tags)
                {
                    var containerProjectFacets =
container.ProjectFacets.Where(x => x.InstanceKey == projectFacet.InstanceKey && x.GenerationState != default(ProcessExpert.Project.GenerationState));
                    if (containerProjectFacets.Any())
                    {
                        dataProjectFacets.AddRange(containerProjectFacets.Cast<SupervisionProjectFacet>());
                    }
                }
            }

            if (!vjcBulkUpdate.DataGenieFacetHolder.ContainsKey(projectFacet.InstanceKey))
            {
                vjcBulkUpdate.DataGenieFacetHolder.Add(projectFacet.InstanceKey, new DataGenieFacetHolder(projectFacet.InstanceKey));
            }

            vjcBulkUpdate.DataGenieFacetHolder[projectFacet.InstanceKey].AddDataProjectFacets(dataProjectFacets);
            return dataProjectFacets;
        }

        /// <summary>
        /// Generated-state filter on top of GetDataProjectFacets, matching
        /// GetGenieProjectFacetswithGeneratedState on the genie side.
        /// </summary>
        public static List<SupervisionProjectFacet> GetDataProjectFacetsWithGeneratedState(ProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            List<SupervisionProjectFacet> dataProjectFacets = GetDataProjectFacets(projectFacet, vjcBulkUpdate);
            return dataProjectFacets.Where(x => x.GenerationState == ProcessExpert.Project.GenerationState.Generated).ToList();
        }

        /// <summary>
        /// Keeps the generated data facets of the same instance whose AssignmentState is not
        /// Deleted, or is DeletionUnassigned, and whose cluster is not flagged IsClusterDeletion.
        /// Each facet's parent must be a VjcRecordContainer, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static List<SupervisionProjectFacet> GetValidGeneratedDataFacetsOfGenie(ProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            var projects = GetGeneratedDataProjectFacets(projectFacet, vjcBulkUpdate).Where(p => (p.AssignmentState != ProcessExpert.Project.AssignmentState.Deleted)
                                                                        || (p.AssignmentState == ProcessExpert.Project.AssignmentState.DeletionUnassigned));
            return projects.Where(p => !(((VjcRecordContainer)p.Parent).Parent.IsClusterDeletion)).ToList();
        }

        /// <summary>
        /// Drops facets whose GenerationState is the default and keeps those in any other state,
        /// Generated included.
        /// </summary>
        public static List<SupervisionProjectFacet> GetGeneratedDataProjectFacets(ProjectFacet projectFacet, VjcBulkUpdate vjcBulkUpdate)
        {
            List<SupervisionProjectFacet> dataProjectFacets = GetDataProjectFacets(projectFacet, vjcBulkUpdate);
            return dataProjectFacets.Where(x => x.GenerationState != default(ProcessExpert.Project.GenerationState)).ToList();
        }

        /// <summary>
        /// Merges the InstanceFolderMap of every cluster into one new dictionary, loading equipment
        /// data for clusters that lack it. When two clusters hold the same key, the first cluster
        /// in project order wins. Values are clones, so setting properties on them leaves the
        /// clusters' own entries unchanged.
        /// </summary>
        public static Dictionary<string, EquipmentElementInformation> GetEquipmentInformationFromAllClusters(VjcBulkUpdate updates, VjcProject project)
        {
            Dictionary<string, EquipmentElementInformation> genieFacetDictionary = new Dictionary<string, EquipmentElementInformation>();

            IList<Cluster> clusters = project.Clusters;

            foreach (Cluster cluster in clusters)
            {
                if (cluster.EquipHierarchyData == null)
                {
                    updates.LoadEquipData(cluster);
                }

                foreach (KeyValuePair<string, EquipmentElementInformation> facetEntry in cluster.EquipHierarchyData.InstanceFolderMap)
                {
                    if (!genieFacetDictionary.ContainsKey(facetEntry.Key))
                    {
                        var facetInformation = GetEquipmentElementInformationClone(facetEntry.Value);
                        KeyValuePair<string, EquipmentElementInformation> keyValuePair =
                            new KeyValuePair<string, EquipmentElementInformation>(facetEntry.Key, facetInformation);
                        genieFacetDictionary.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }

            return genieFacetDictionary;
        }

        /// <summary>
        /// Copies seven properties into a new EquipmentElementInformation; any further property the
        /// type may have keeps its default on the copy. Reference values such as strings are shared
        /// between the two objects.
        /// </summary>
        public static EquipmentElementInformation GetEquipmentElementInformationClone(EquipmentElementInformation equipmentElementInfo)
        {
            var equipmentElementInformation = new EquipmentElementInformation()
                                                  {
                                                      EquipName = equipmentElementInfo.EquipName,
                                                      OriginalFolderHierarchy = equipmentElementInfo.OriginalFolderHierarchy,
                                                      EquipmentGenerationType = equipmentElementInfo.EquipmentGenerationType,
                                                      Area = equipmentElementInfo.Area,
                                                      ClusterKey = equipmentElementInfo.ClusterKey,
                                                      ClusterName = equipmentElementInfo.ClusterName,
                                                      IsDefaultCluster = equipmentElementInfo.IsDefaultCluster
                                                  };
            return equipmentElementInformation;
        }

        /// <summary>
        /// Merges the EquipParamKeyMap of every cluster, loading equipment data where it is
        /// missing. Unlike the equipment merge, entries under the same key from several clusters
        /// are all kept, appended in cluster order. Each entry is copied into a new
        /// EquipmentParameters, so setting properties on the copies does not touch the clusters'
        /// data.
        /// </summary>
        public static Dictionary<string, List<EquipmentParameters>> GetEquipmentParameterInformationFromAllClusters(VjcBulkUpdate updates, VjcProject project)
        {
            Dictionary<string, List<EquipmentParameters>> equipParameterMap = new Dictionary<string, List<EquipmentParameters>>();

            IList<Cluster> clusters = project.Clusters;

            foreach (Cluster cluster in clusters)
            {
                if (cluster.EquipParameterData == null)
                {
                    updates.LoadEquipData(cluster);
                }

                foreach (KeyValuePair<string, List<EquipmentParameters>> facetEntry in cluster.EquipParameterData.EquipParamKeyMap)
                {
                    if (!equipParameterMap.ContainsKey(facetEntry.Key))
                    {
                        equipParameterMap.Add(facetEntry.Key, new List<EquipmentParameters>());
                    }

                    foreach (var facetEquipParam in facetEntry.Value)
                    {
                        var equipmentParameter = new EquipmentParameters()
                                                     {
                                                         ClusterName = facetEquipParam.ClusterName,
                                                         ClusterKey = facetEquipParam.ClusterKey,
                                                         ElementKey = facetEquipParam.ElementKey,
                                                         EquipmentName = facetEquipParam.EquipmentName,
                                                         Name = facetEquipParam.Name,
                                                         IsDefaultCluster = facetEquipParam.IsDefaultCluster
                                                     };
                        equipParameterMap[facetEntry.Key].Add(equipmentParameter);
                    }
                }
            }

            return equipParameterMap;
        }

        /// <summary>
        /// Opens the folder holding "&lt;dbfFileName&gt;.DBF" in the content as a generated tool
        /// project and lists the records of tableName. For dbfFileName "equip" the file looked up
        /// is "equip.DBF". Each record comes back as a string-to-string dictionary.
        /// </summary>
        public static ICollection<IDictionary<string, string>> GetRecordsFromDbf(ProcessExpert.Repository.Content content, string dbfFileName, string tableName)
        {
            FileInfo dbfFile = content.GetFile(dbfFileName + ".DBF");
            Tools.VjcProject project = new Tools.VjcProject(dbfFile.DirectoryName, Tools.ProjectState.Generated);
            var dbfRecords = project.ListRecords(tableName, false);
            return dbfRecords;
        }

        /// <summary>
        /// Removes the generated elements that DataProjectFacetHelper.GetDeletedElements reports
        /// for the facet's participant elements and generated data. Each element gets a generator
        /// from ParticipantElementGeneratorFactory. Generators of type EquipmentElementGenerator
        /// are kept out of the list and are not run here. Every other generator gets the element
        /// data provider and then runs RemoveDeletedElement, but only after all generators have
        /// been created.
        /// </summary>
        public static void GenerateDeletedElements(SupervisionProjectFacet projectFacet, VjcBulkUpdate updates, ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData, ElementDataProvider elementDataProvider)
        {
            var generators = new List<ParticipantGenerator>();
            EquipmentElementGenerator equipmentGenerator = null;

            IList<ElementData> deletedEldata = DataProjectFacetHelper.GetDeletedElements(projectFacet.ParticipantElements, projectFacet.GeneratedData);

            foreach (ElementData element in deletedEldata)
            {
                ParticipantGenerator generator = ParticipantElementGeneratorFactory.GetGenerator(
                   projectFacet,
                   element,
                   updates,
                   validationResult,
                   equipmentData);

                var generator2 = generator as EquipmentElementGenerator;
                if (generator2 != null)
                {
                    equipmentGenerator = generator2;
                }
                else
                {
                    generators.Add(generator);
                }
            }

            generators.ForEach(generator =>
            {
                ((generator as Generators.ParticipantElementGenerator)).DataProvider = elementDataProvider;
                generator.RemoveDeletedElement();
            });
        }

        /// <summary>
        /// A GenieProjectFacet is resolved through GetClusterNameForGenie against updates.Project,
        /// which may give null and writes GenieClusterMapping. Any other facet gives the cluster of
        /// its parent record container.
        /// </summary>
        public static Cluster GetClusterForFacet(SupervisionProjectFacet projectFacet, VjcBulkUpdate updates)
        {
            var genieProjectFacet = projectFacet as GenieProjectFacet;
            return genieProjectFacet != null ?
                GetClusterNameForGenie(genieProjectFacet, genieProjectFacet.InstanceFacet, updates.Project, updates)
                  : (projectFacet.Parent as VjcRecordContainer).Parent;
        }

        /// <summary>
        /// For each data facet of the container, deletes its equipment entry from the cluster's
        /// hierarchy when EquipmentElementGenerator.CanDeleteEquipRecord allows it. Nothing happens
        /// when the cluster still has no hierarchy data after loading, or when its
        /// InstanceFolderMap is empty.
        /// </summary>
        public static void ClearEquipmentHierarchyOnContainerDelete(VjcRecordContainer container, VjcBulkUpdate updates, bool isClusterDeletion, string equipName = "")
        {
            Cluster cluster = container.Parent;

            if (cluster.EquipHierarchyData == null)
            {
                updates.LoadEquipData(cluster);
            }

            if (cluster.EquipHierarchyData != null && cluster.EquipHierarchyData.InstanceFolderMap.Count > 0)
            {
                foreach (var facet in container.ProjectFacets.OfType<DataProjectFacet>())
                {
                    try
                    {
                        // The generator is built for the facet's participant element whose
                        // ClassName equals the full type name of Templatization.Equipment. If
                        // there is no such element, the factory gets null.
                        var equipmentGenerator = EquipmentElementGeneratorFactory.GetGenerator(
                        facet,
                        updates,
                        new ValidationResult(),
                        null,
                        facet.ParticipantElements.FirstOrDefault(element => element.ClassName.Equals(typeof(Templatization.Equipment).FullName)));

                        // The facet key is used when the map holds it, and the instance key
                        // otherwise. Example: facet key 12 and instance key 7 give "12" if the map
                        // holds "12", and "7" if not.
                        string key = facet.InstanceKey.ToString();
                        if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(facet.Key.ToString()))
                        {
                            key = facet.Key.ToString();
                        }

                        if (EquipmentElementGenerator.CanDeleteEquipRecord(true, facet, updates, equipmentGenerator.GetGeneratorType(), false, cluster, isClusterDeletion))
                        {
                            EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(cluster, updates, key);
                        }
                    }
                    finally
                    {
                        // The facet's instance is unloaded after each facet even when the
                        // generator or the delete throws. The exception still propagates and ends
                        // the loop.
                        facet.Instance?.Unload(false);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the entry under key when the map holds it and either CanDeleteEquipRecord allows
        /// it or no other generated facet of the same instance keeps implicit equipment in this
        /// cluster. Because of the ||, CheckForGeneratedFacet runs only when CanDeleteEquipRecord
        /// is false. No equipment data is loaded here, so EquipHierarchyData must already be set.
        /// </summary>
        public static void DeleteEquipmentHierarchy(VjcBulkUpdate updates, Cluster cluster, string key, SupervisionProjectFacet projectFacet, EquipmentElementGenerator equipmentGenerator)
        {
            if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(key))
            {
                if (EquipmentElementGenerator.CanDeleteEquipRecord(true, projectFacet, updates, equipmentGenerator.GetGeneratorType(), false, cluster) ||
                    !CheckForGeneratedFacet(projectFacet, updates, cluster))
                {
                    EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(cluster, updates, key);
                }
            }
        }

        /// <summary>
        /// True when some other facet of the same instance, data or genie, resolves to this
        /// cluster's identifier, has implicit equipment and is not marked for assignment deletion.
        /// Cluster identifiers are compared case-sensitively. Genie facets are resolved through
        /// GetClusterNameForGenie, so this check can write GenieClusterMapping.
        /// </summary>
        public static bool CheckForGeneratedFacet(SupervisionProjectFacet projectFacet, VjcBulkUpdate update, Cluster cluster)
        {
            bool returnValue = false;

            var facects = new List<ProjectFacet>();

            List<SupervisionProjectFacet> dataFacets = GetDataProjectFacets(projectFacet, update);
            if (dataFacets.Any())
            {
                facects.AddRange(dataFacets);
            }

            List<SupervisionProjectFacet> genieFacets = GetGenieProjectFacets(projectFacet, update);

            facects.AddRange(genieFacets);

            returnValue = facects.Any(x => x.Key != projectFacet.Key
                                      && GetClusterIdentifier(x, update).Equals(cluster.Identifier)
                                      && CheckEquipmentGenerationType(x, update) == EquipmentGenerationType.Implicit
                                      && !x.IsAssignmentToBeDeleted());

            return returnValue;
        }

        /// <summary>
        /// For each data facet of the container whose key is in EquipParamKeyMap, deletes every
        /// parameter record listed under it through VerifyAndDeleteEquipmentParameter against the
        /// "eqparam" table, then drops the key from the map. Equipment data is loaded first if it
        /// is missing.
        /// </summary>
        public static void DeleteEquipmentParameter(VjcRecordContainer container, VjcBulkUpdate updates, bool isClusterDeletion)
        {
            Cluster cluster = container.Parent;
            if (cluster.EquipParameterData == null)
            {
                updates.LoadEquipData(cluster);
            }

            if (cluster.EquipParameterData.EquipParamKeyMap.Count > 0)
            {
                Tools.UpdateTable equipParameterTable = GetEquipmentParameterTable(updates);

                foreach (var facet in container.ProjectFacets.OfType<DataProjectFacet>())
                {
                    if (cluster.EquipParameterData.EquipParamKeyMap
                        .ContainsKey(facet.Key.ToString()))
                    {
                        List<EquipmentParameters> equipmentParameters =
                            cluster.EquipParameterData.EquipParamKeyMap[facet.Key.ToString()];

                        // The key is dropped below even when its list is empty, so no empty entry
                        // stays behind for the facet.
                        if (equipmentParameters.Any())
                        {
                            foreach (EquipmentParameters parameter in equipmentParameters)
                            {
                                EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(cluster, equipParameterTable, parameter);
                            }
                        }

                        // code to remove instance key when cluster is deleted
                        cluster.EquipParameterData.EquipParamKeyMap.Remove(facet.Key.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Updates the genie parameters of a facet whose assignment is deleted (its generated data).
        /// </summary>
        public static string UpdateGenieParameter(SupervisionProjectFacet supervisionProjectFacet, VjcBulkUpdate updates)
        {
            // With these flags, values come from the stored generated data, cluster parameters
            // take the identifier from GetLastClusterIdentifier, and the equipment name defaults
            // to each genie facet's own.
            return UpdateGenieParameter(supervisionProjectFacet, updates, true, false, false, false);
        }

        /// <summary>
        /// Rebuilds the parameter values of genie facets and queues them in
        /// updates.PagesUpdateInfo. For a data facet, the genie facets of the same instance in the
        /// Generated state are handled, and the method returns an empty string at once if there are
        /// none. Any other facet is handled on its own. The result is the identifier of the last
        /// facet queued, or empty if none was queued.
        /// </summary>
        public static string UpdateGenieParameter(
            SupervisionProjectFacet supervisionProjectFacet,
            VjcBulkUpdate updates,
            bool handleDeleted,
            bool addClusterName,
            bool isFromPage,
            bool isClusterMoved,
            string equipmentName = "")
        {
            List<SupervisionProjectFacet> genieProjectFacets = new List<SupervisionProjectFacet>();
            string instanceIdentifier = string.Empty;

            if (supervisionProjectFacet is DataProjectFacet)
            {
                genieProjectFacets = GetGenieProjectFacetswithGeneratedState(supervisionProjectFacet, updates);
                if (!genieProjectFacets.Any())
                {
                    return string.Empty;
                }
            }
            else
            {
                genieProjectFacets.Add(supervisionProjectFacet);
            }

            // equipmentName and addClusterName are parameters changed inside the loop, so a value
            // set while handling one genie facet carries over to the facets after it. Once
            // equipmentName has been filled from the first facet, later facets get that same name.
            foreach (var genieProjectFacet in genieProjectFacets)
            {
                // Starts from the stored generated values when handleDeleted is set, and from the
                // current participant parameters otherwise.
                var genieParameters = GetGeneratedGenieParameters(handleDeleted, genieProjectFacet);
                Cluster cluster = null;
                var genieElement = (genieProjectFacet.Template as Templatization.Genie).GenieElement;
                if (genieElement.GenieParameters != null && genieElement.GenieParameters.Any())
                {
                    // The test is on the facet passed in, not the loop facet. For a data facet
                    // input, the cluster is that data facet's own cluster, and
                    // GetClusterNameForGenie is asked only for a genie input.
                    cluster = supervisionProjectFacet is GenieProjectFacet ?
                        GetClusterNameForGenie((GenieProjectFacet)genieProjectFacet, genieProjectFacet.InstanceFacet, updates.Project, updates)
                          : (supervisionProjectFacet.Parent as VjcRecordContainer).Parent;

                    // Fallbacks in order: the deleted-instance lookup, then the first cluster of
                    // the project. Clusters[0] throws if the project has no clusters.
                    if (cluster == null)
                    {
                        cluster = GetClusterForDeletedInstance(genieProjectFacet, genieProjectFacet.Parent.ParentProject, updates);
                    }

                    if (cluster == null)
                    {
                        cluster = ((VjcProject)genieProjectFacet.Parent.ParentProject).Clusters[0];
                    }

                    if (string.IsNullOrEmpty(equipmentName))
                    {
                        equipmentName = genieProjectFacet.EquipmentName;
                    }

                    // A genie facet with any generated data facet of the same instance turns
                    // addClusterName on, and nothing in this call turns it off again.
                    if (genieProjectFacet is GenieProjectFacet)
                    {
                        var dataFacets = GetDataProjectFacetsWithGeneratedState(genieProjectFacet, updates);
                        if (dataFacets.Any())
                        {
                            addClusterName = true;
                        }
                    }

                    // Only parameters marked as cluster or equipment are overwritten. A parameter
                    // marked as both gets the equipment name first and then the cluster value,
                    // which wins.
                    var clusterorEquipmentParameters = genieElement.GenieParameters.Where(x => x.IsMarkedAsCluster || x.IsMarkedAsEquipment);
                    foreach (var clusterorEquipmentParam in clusterorEquipmentParameters)
                    {
                        if (clusterorEquipmentParam.IsMarkedAsEquipment)
                        {
                            if (genieParameters.ContainsKey(clusterorEquipmentParam.ParameterIdentifier))
                            {
                                genieParameters[clusterorEquipmentParam.ParameterIdentifier] = equipmentName;
                            }
                            else
                            {
                                genieParameters.Add(clusterorEquipmentParam.ParameterIdentifier, equipmentName);
                            }
                        }

                        if (clusterorEquipmentParam.IsMarkedAsCluster)
                        {
                            // With handleDeleted set, the cluster value is never the resolved
                            // cluster; it comes from GetLastClusterIdentifier, which is empty when
                            // no cluster holds a Created data facet. Example: clusters A, B and C
                            // with Created data facets in A and B give "B".
                            if (addClusterName && !handleDeleted)
                            {
                                if (genieParameters.ContainsKey(clusterorEquipmentParam.ParameterIdentifier))
                                {
                                    genieParameters[clusterorEquipmentParam.ParameterIdentifier] = cluster.Identifier;
                                }
                                else
                                {
                                    genieParameters.Add(clusterorEquipmentParam.ParameterIdentifier, cluster.Identifier);
                                }
                            }
                            else
                            {
                                var clusterIdentifier = GetLastClusterIdentifier(supervisionProjectFacet, updates);

                                if (genieParameters.ContainsKey(clusterorEquipmentParam.ParameterIdentifier))
                                {
                                    genieParameters[clusterorEquipmentParam.ParameterIdentifier] = clusterIdentifier;
                                }
                                else
                                {
                                    genieParameters.Add(clusterorEquipmentParam.ParameterIdentifier, clusterIdentifier);
                                }
                            }
                        }
                    }
                }

                // A genie element without parameters skips the block above, so cluster is still
                // null here and falls back to the first cluster.
                if (cluster == null)
                {
                    cluster = ((VjcProject)genieProjectFacet.Parent.ParentProject).Clusters[0];
                }

                // A change is queued when the call comes from a page, or, for a data facet input,
                // when deleted data is handled, the cluster name may change, or the cluster moved.
                // The || chain short-circuits, so CanGenieClusterNameUpdate runs only for a data
                // facet input with isFromPage and handleDeleted both false. A genie facet input
                // that does not come from a page queues nothing.
                if (isFromPage || (supervisionProjectFacet is DataProjectFacet && (handleDeleted || CanGenieClusterNameUpdate(genieElement, genieProjectFacet as GenieProjectFacet, cluster, updates, equipmentName) || isClusterMoved)))
                {
                    PageUpdateInfo pageUpdateInfo;
                    string pageName = genieProjectFacet.Parent.Identifier;
                    // Animation objects are grouped per page under the identifier of the facet's
                    // parent. An existing entry gets them appended, a missing list is created from
                    // them, and a missing page gets a new PageUpdateInfo. The loop facet must be a
                    // GenieProjectFacet here, or the casts throw.
                    if (updates.PagesUpdateInfo.PageUpdateObjects.TryGetValue(pageName, out pageUpdateInfo))
                    {
                        if (pageUpdateInfo.UpdateObjects != null)
                        {
                            pageUpdateInfo.UpdateObjects.AddRange(((GenieProjectFacet)genieProjectFacet).AnimationObjects);
                        }
                        else
                        {
                            pageUpdateInfo.UpdateObjects = ((GenieProjectFacet)genieProjectFacet).AnimationObjects.ToList();
                        }
                    }
                    else
                    {
                        updates.PagesUpdateInfo.PageUpdateObjects.Add(pageName, new PageUpdateInfo()
                        {
                            PageName = pageName,
                            UpdateObjects = ((GenieProjectFacet)genieProjectFacet).AnimationObjects.ToList()
                        });
                    }

                    // The return value is overwritten for each queued facet, so only the last one
                    // is returned.
                    instanceIdentifier = GetGeneratedInstanceIdentifier(genieProjectFacet);

                    // Two references are built. The InstanceInfo carries the one made from
                    // GetGeneratedInstanceIdentifier, while the dictionary key uses the facet's
                    // stored GeneratedInstanceIdentifier. An entry already under an equal key is
                    // replaced, so the last call for an instance wins.
                    Common.InstanceReference instanceReference = new Common.InstanceReference(GetGeneratedInstanceIdentifier(genieProjectFacet), genieProjectFacet.TemplateIdentifier, equipmentName);
                    Common.InstanceReference instanceGeneratedReference = new Common.InstanceReference(((genieProjectFacet as GenieProjectFacet)).GeneratedInstanceIdentifier, genieProjectFacet.TemplateIdentifier, equipmentName);
                    var instanceInformation = new Connector.VmCommands.InstanceInfo()
                                                  {
                                                      Reference = instanceReference,
                                                      TypeReference = genieElement.Type,
                                                      Properties = genieParameters
                                                  };

                    if (!updates.PagesUpdateInfo.InstanceProperties.ContainsKey(instanceGeneratedReference))
                    {
                        updates.PagesUpdateInfo.InstanceProperties.Add(instanceGeneratedReference, instanceInformation);
                    }
                    else
                    {
                        updates.PagesUpdateInfo.InstanceProperties[instanceGeneratedReference] = instanceInformation;
                    }
                }
            }

            return instanceIdentifier;
        }

        /// <summary>
        /// Builds the parameter map for the genie element from one of two sources: with
        /// handleDeleted, the GeneratedData entry whose identifier matches the genie element, and
        /// otherwise the participant element with that identifier. No match gives an empty map.
        /// Only parameter "A" turns a null value into an empty string; other nulls stay null. A
        /// duplicate key in the source would make Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, string> GetGeneratedGenieParameters(bool handleDeleted, SupervisionProjectFacet genieProjectFacet)
        {
            var genieParameters = new Dictionary<string, string>();
            var element = (genieProjectFacet.Template as Templatization.Genie).GenieElement;

            if (handleDeleted)
            {
                ElementData eldata = genieProjectFacet.GeneratedData?.FirstOrDefault(p => p.Identifier == element.Identifier);
                if (eldata != null)
                {
                    foreach (var item in eldata.ParameterValueMapping)
                    {
                        if (item.Key == "A" && item.Value is null)
                        {
                            genieParameters.Add(item.Key, string.Empty);
                        }
                        else
                        {
                            genieParameters.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            else
            {
                ParticipantElement participantElement = genieProjectFacet.ParticipantElements?.FirstOrDefault(p => p.Identifier == element.Identifier);

                if (participantElement?.Parameters != null)
                {
                    foreach (var parameter in participantElement.Parameters)
                    {
                        if (parameter.Identifier == "A" && parameter.GetStringValue() is null)
                        {
                            genieParameters.Add(parameter.Identifier, string.Empty);
                        }
                        else
                        {
                            genieParameters.Add(parameter.Identifier, parameter.GetStringValue());
                        }
                    }
                }
            }

            return genieParameters;
        }

        /// <summary>
        /// Picks the first available of three values: the instance facet's non-empty
        /// InstanceIdentifier, the loaded instance's Identifier, and the facet's own
        /// InstanceIdentifier. Example: an instance facet with an empty identifier and an instance
        /// named "P1" give "P1".
        /// </summary>
        public static string GetGeneratedInstanceIdentifier(ProjectFacet facet)
        {
            string generateInstanceIdentifier = string.Empty;
            if (facet.InstanceFacet != null && !string.IsNullOrEmpty(facet.InstanceFacet.InstanceIdentifier))
            {
                generateInstanceIdentifier = facet.InstanceFacet.InstanceIdentifier;
            }
            else if (facet.Instance != null)
            {
                generateInstanceIdentifier = ((ProcessExpert.Instantiation.BaseEntity)facet.Instance).Identifier;
            }
            else
            {
                generateInstanceIdentifier = facet.InstanceIdentifier;
            }

            return generateInstanceIdentifier;
        }

        /// <summary>
        /// Returns false only when the argument differs from the facet's stored
        /// GeneratedInstanceIdentifier, from its instance facet's non-empty InstanceIdentifier, and
        /// from its instance's Identifier. When the stored value matches, nothing else is read.
        /// Otherwise InstanceFacet must be non-null, and Instance must be too unless the instance
        /// facet matches. Example: stored "P1_old", instance facet "P1" and argument "P1" give
        /// true.
        /// </summary>
        public static bool CheckForGeneratedInstanceIdentifier(GenieProjectFacet facet, string generatedInstanceIdentifier)
        {
            bool returnValue = true;
            if (facet.GeneratedInstanceIdentifier != generatedInstanceIdentifier)
            {
                if (!string.IsNullOrEmpty(facet.InstanceFacet.InstanceIdentifier) && facet.InstanceFacet.InstanceIdentifier == generatedInstanceIdentifier)
                {
                    returnValue = true;
                }
                else if (facet.Instance.Identifier == generatedInstanceIdentifier)
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gives true when the genie element has parameters marked as cluster or equipment and the
        /// facet's equipment entry is found in the cluster's InstanceFolderMap. The exception is an
        /// entry in a non-default cluster with the same name (ignoring case), for non-implicit
        /// equipment whose name equals equipmentName ignoring case. A null element, no marked
        /// parameters or no map entry give false. Equipment data is loaded first when it is
        /// missing.
        /// </summary>
        private static bool CanGenieClusterNameUpdate(Templatization.GenieElement genieElement, GenieProjectFacet facet, Cluster cluster, VjcBulkUpdate update, string equipmentName)
        {
            bool returnvalue = false;
            if (genieElement != null && genieElement.GenieParameters.Any() &&
                genieElement.GenieParameters.Where(x => x.IsMarkedAsCluster || x.IsMarkedAsEquipment).Any())
            {
                // Implicit equipment is keyed by the instance key and any other type by the facet
                // key. This is the same choice as made in UpdateEmptyGenieClusterName.
                long value = facet.EquipmentGenerationType == EquipmentGenerationType.Implicit ? facet.InstanceKey : facet.Key;
                if (cluster.EquipHierarchyData == null)
                {
                    update.LoadEquipData(cluster);
                }

                if (cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(value.ToString()))
                {
                    var equipmentInformation = cluster.EquipHierarchyData.InstanceFolderMap[value.ToString()];
                    // Example: a non-implicit facet whose entry is in non-default cluster "North",
                    // checked against cluster "north" with an unchanged equipment name, gives
                    // false. An implicit facet whose entry is found always gives true, since the
                    // Implicit test fails.
                    if (!equipmentInformation.IsDefaultCluster &&
                        equipmentInformation.ClusterName.Equals(cluster.Identifier, StringComparison.OrdinalIgnoreCase)
                        && facet.EquipmentGenerationType != EquipmentGenerationType.Implicit &&
                        facet.EquipmentName.Equals(equipmentName, StringComparison.OrdinalIgnoreCase))
                    {
                        returnvalue = false;
                    }
                    else
                    {
                        returnvalue = true;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// A facet still in the default GenerationState counts as implicit. Any other facet reports
        /// its own EquipmentGenerationType, and must be a SupervisionProjectFacet or the null from
        /// the as cast makes the access throw.
        /// </summary>
        public static EquipmentGenerationType CheckEquipmentGenerationType(ProjectFacet facet, VjcBulkUpdate update)
        {
            if (facet.GenerationState != default(ProcessExpert.Project.GenerationState))
            {
                return (facet as SupervisionProjectFacet).EquipmentGenerationType;
            }

            return EquipmentGenerationType.Implicit;
        }

        /// <summary>
        /// Returns the identifier of the last cluster in project order that holds a generated data
        /// facet of the same instance with AssignmentState Created, or an empty string when none
        /// does. Clusters are walked from last to first, and the walk stops at the first hit. Each
        /// data facet's parent must be a VjcRecordContainer.
        /// </summary>
        public static string GetLastClusterIdentifier(SupervisionProjectFacet supervisionProjectFacet, VjcBulkUpdate updates)
        {
            string identifier = string.Empty;
            var clusters = (supervisionProjectFacet.Parent.ParentProject as VjcProject).Clusters;
            var dataFacets = GetDataProjectFacetsWithGeneratedState(supervisionProjectFacet, updates);

            if (dataFacets != null && dataFacets.Any())
            {
                dataFacets = dataFacets.Where(p => p.AssignmentState == ProcessExpert.Project.AssignmentState.Created).ToList();
            }

            if (clusters != null && clusters.Any())
            {
                foreach (var clust in clusters.Reverse())
                {
                    var clustFacet = dataFacets == null ? null : dataFacets.FirstOrDefault(p => ((VjcRecordContainer)p.Parent).Parent.Identifier == clust.Identifier);
                    if (clustFacet != null)
                    {
                        identifier = clust.Identifier;
                        break;
                    }
                }
            }

            return identifier;
        }

        public static bool ValidateCustomPin(Parameter parameter)
        {
            return false;
        }

        public static string GetProjectIdentifier(ProjectFacet projectFacet)
        {
            return projectFacet.Parent.ParentProject.Identifier;
        }

        /// <summary>
        /// A data facet gives the cluster of its record container. Anything else is cast to
        /// GenieProjectFacet, so other facet types throw InvalidCastException. Its cluster comes
        /// from GetClusterNameForGenie, then from the first cluster of the project, and is null
        /// when the project has no clusters.
        /// </summary>
        public static string GetClusterIdentifier(ProjectFacet projectFacet, VjcBulkUpdate updates)
        {
            if (projectFacet is DataProjectFacet)
            {
                return ((VjcRecordContainer)projectFacet.Parent).Parent.Identifier;
            }
            else
            {
                var clusterName = GetClusterNameForGenie((GenieProjectFacet)projectFacet, projectFacet.InstanceFacet, projectFacet.Parent.ParentProject as VjcProject, updates)?.Identifier;
                if (clusterName is null)
                {
                    clusterName = ((VjcProject)projectFacet.Parent.ParentProject).Clusters.FirstOrDefault()?.Identifier;
                }

                return clusterName;
            }
        }

        /// <summary>
        /// Returns the EquipKeyItemMap of the cluster owning the facet's record container. Nothing
        /// is loaded here, so the cluster's EquipItemData must already be set, and the facet's
        /// parent must be a VjcRecordContainer.
        /// </summary>
        public static IDictionary<string, List<EquipItemParameters>> GetEquipItemDictionary(SupervisionProjectFacet facet)
        {
            var parent = facet.Parent as VjcRecordContainer;
            Cluster cluster = parent.Parent;
            return cluster.EquipItemData.EquipKeyItemMap;
        }

        /// <summary>
        /// Extension that lists the cluster's data facets in a non-default GenerationState,
        /// followed by the page facets whose ClusterKey is this cluster's key.
        /// </summary>
        public static List<ProjectFacet> GetGeneratedFacetForCluster(this Cluster cluster)
        {
            var facetList = new List<ProjectFacet>();
            facetList.AddRange(GetDataProjectFacets(cluster));
            facetList.AddRange(GetGenieProjectFacetsForCluster(cluster));
            return facetList;
        }

        private static List<ProjectFacet> GetDataProjectFacets(Cluster cluster)
        {
            List<ProjectFacet> dataFacets = new List<ProjectFacet>();
            dataFacets.AddRange(cluster.Tags.SelectMany(t => t.ProjectFacets.Where(f => f.GenerationState != default(ProcessExpert.Project.GenerationState))));
            return dataFacets;
        }

        /// <summary>
        /// Every facet on every page of the cluster's project is cast to GenieProjectFacet, so a
        /// page holding another facet type throws. No GenerationState filter is applied on this
        /// side.
        /// </summary>
        private static List<ProjectFacet> GetGenieProjectFacetsForCluster(Cluster cluster)
        {
            var project = cluster.Parent;
            var genieFacets = new List<ProjectFacet>();

            foreach (var page in project.Pages)
            {
                var facets = page.ProjectFacets.Where(facet => ((GenieProjectFacet)facet).ClusterKey == cluster.Key);
                if (facets.Any())
                {
                    genieFacets.AddRange(facets);
                }
            }

            return genieFacets;
        }

        /// <summary>
        /// Moves the equipment and equipment-parameter records of page facets to a new cluster when
        /// those facets have no valid generated data facets left, or for all matching facets during
        /// a cluster delete. The target is the first cluster not being deleted when no valid data
        /// facet remains, and the cluster of the first valid data facet otherwise. Matching records
        /// in the DBF data or pending in the update tables get a new CLUSTER value, the target
        /// cluster's maps get entries, and the genie facet's ClusterKey moves to the target. A
        /// project with no pages is left untouched.
        /// </summary>
        public static void UpdateEmptyGenieClusterName(VjcBulkUpdate updates, VjcProject project, bool isFromClusterDelete = false)
        {
            if (project.Pages.Any())
            {
                // Both maps are snapshots taken once, before any facet is handled. Entries that
                // the loop adds to cluster maps do not show up in them.
                var genieFacetDictionary = GetEquipmentInformationFromAllClusters(updates, project);
                var equipmentParameterDictionary = GetEquipmentParameterInformationFromAllClusters(updates, project);

                foreach (var pageEntry in project.Pages)
                {
                    foreach (var facet in pageEntry.ProjectFacets)
                    {
                        try
                        {
                            // Every page facet is taken as a SupervisionProjectFacet; for any
                            // other type the as cast gives null and this access throws, and the
                            // finally below only unloads before the exception moves on.
                            bool isImplicit = (facet as SupervisionProjectFacet).EquipmentGenerationType == EquipmentGenerationType.Implicit;
                            // Implicit equipment is keyed by the instance key, and any other type by
                            // the facet key. This must match the keys used when
                            // InstanceFolderMap was filled.
                            string genieFacetKey = isImplicit ? facet.InstanceKey.ToString() : facet.Key.ToString();
                            // A facet is handled when its equipment key is in the equipment map or
                            // its own facet key is in the parameter map. Example: an implicit
                            // facet with key 12 and instance key 7 is looked up as "7" for
                            // equipment and as "12" for parameters.
                            if (genieFacetDictionary.ContainsKey(genieFacetKey) || equipmentParameterDictionary.ContainsKey(facet.Key.ToString()))
                            {
                                var projects = GetValidGeneratedDataFacetsOfGenie(facet, updates);
                                // When valid data facets remain and this is not a cluster delete,
                                // nothing is changed for this facet.
                                if (projects.Count == 0 || isFromClusterDelete)
                                {
                                    // With no valid data facets, the first cluster not marked for
                                    // deletion is taken, and this may be null. Otherwise it is the
                                    // cluster of the first valid data facet.
                                    Cluster cluster = projects.Count == 0 ? project.Clusters.FirstOrDefault(p => !p.IsClusterDeletion) : ((VjcRecordContainer)projects.FirstOrDefault().Parent).Parent;

                                    if (genieFacetDictionary.ContainsKey(genieFacetKey))
                                    {
                                        // Dictionary keys are unique and the key is known to be
                                        // present, so this list holds exactly one entry and the
                                        // loop runs once.
                                        var allGenieFacets = genieFacetDictionary.Where(x => x.Key == genieFacetKey).ToList();
                                        foreach (KeyValuePair<string, EquipmentElementInformation> genieFacetEntry in allGenieFacets)
                                        {
                                            // Getting the table sets its key back to NAME and
                                            // SOCOID on each pass.
                                            var equipTable = GetEquipmentTable(updates);
                                            var projectCluster = project.Clusters.FirstOrDefault(p => p.Key == genieFacetEntry.Value.ClusterKey);
                                            // Duplicate equipment is cleared in the cluster where
                                            // the entry was recorded, which can differ from the
                                            // target cluster.
                                            EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(projectCluster, updates, genieFacetKey);
                                            // The DBF row is matched on equipment name and on the
                                            // old cluster key as text, both compared ordinally.
                                            var existingEquipmentRecord = projectCluster?.EquipmentDataFromDBF.FirstOrDefault(p => p["NAME"] == genieFacetEntry.Value.EquipName && p["SOCOID"] == genieFacetEntry.Value.ClusterKey.ToString());
                                            if (existingEquipmentRecord != null)
                                            {
                                                // The pending row is looked up before CLUSTER and
                                                // SOCOID change below, so it is matched on the old
                                                // SOCOID. The DBF record is then edited in place and
                                                // is added to the table only when no pending row
                                                // matched.
                                                var updateRecord = GetExistingRecordForEquipment(equipTable, existingEquipmentRecord);
                                                // When no valid data facet remains the CLUSTER
                                                // column is blanked, while SOCOID still takes the
                                                // fallback cluster's key. Example: fallback cluster
                                                // "North" with key 100 gives CLUSTER "" and SOCOID
                                                // "100". With no fallback cluster, SOCOID becomes
                                                // null.
                                                existingEquipmentRecord["CLUSTER"] = projects.Count == 0 ? string.Empty : cluster.Identifier;
                                                existingEquipmentRecord["SOCOID"] = cluster?.Key.ToString();

                                                if (updateRecord == null)
                                                {
                                                    equipTable.UpdateRecords.Add(existingEquipmentRecord);
                                                }

                                                // The entry is copied, not edited, so
                                                // genieFacetDictionary keeps the old cluster.
                                                // IsDefaultCluster marks the case where no valid
                                                // data facet remains.
                                                var existingEquipementInformation = new KeyValuePair<string, EquipmentElementInformation>(genieFacetEntry.Key, GetEquipmentElementInformationClone(genieFacetEntry.Value));
                                                if (cluster !=null)
                                                {
                                                    existingEquipementInformation.Value.ClusterKey = cluster.Key;
                                                    existingEquipementInformation.Value.ClusterName = cluster.Identifier;
                                                }

                                                existingEquipementInformation.Value.IsDefaultCluster = projects.Count == 0;

                                                // The target map gets the entry only when it lacks
                                                // the key; an entry already there is left as it was.
                                                if (cluster != null && !cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(genieFacetKey))
                                                {
                                                    cluster.EquipHierarchyData.InstanceFolderMap.Add(genieFacetKey, existingEquipementInformation.Value);
                                                }
                                            }
                                            else
                                            {
                                                // Without a DBF row, a pending row with the same
                                                // cluster key and name is taken out, given the new
                                                // CLUSTER and appended again, so it ends up last in
                                                // UpdateRecords. SOCOID is not changed on this path.
                                                var equipmentRecord = equipTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["SOCOID"].Equals(genieFacetEntry.Value.ClusterKey.ToString()) && existingRecord["NAME"].Equals(genieFacetEntry.Value.EquipName));
                                                if (equipmentRecord != null)
                                                {
                                                    equipTable.UpdateRecords.Remove(equipmentRecord);
                                                    equipmentRecord["CLUSTER"] = projects.Count == 0 ? string.Empty : cluster.Identifier;
                                                    equipTable.UpdateRecords.Add(equipmentRecord);
                                                    var existingEquipementInformation = new KeyValuePair<string, EquipmentElementInformation>(genieFacetEntry.Key, GetEquipmentElementInformationClone(genieFacetEntry.Value));
                                                    if (cluster != null)
                                                    {
                                                        existingEquipementInformation.Value.ClusterKey = cluster.Key;
                                                        existingEquipementInformation.Value.ClusterName = cluster.Identifier;
                                                    }

                                                    existingEquipementInformation.Value.IsDefaultCluster = projects.Count == 0;

                                                    if (cluster != null && !cluster.EquipHierarchyData.InstanceFolderMap.ContainsKey(genieFacetKey))
                                                    {
                                                        cluster.EquipHierarchyData.InstanceFolderMap.Add(genieFacetKey, existingEquipementInformation.Value);
                                                    }
                                                }
                                            }

                                            // The facet is moved to the target cluster whenever
                                            // one exists, whether or not a record was found.
                                            if (cluster != null)
                                            {
                                                (facet as GenieProjectFacet).ClusterKey = cluster.Key;
                                            }
                                        }
                                    }

                                    // Parameter entries are keyed by the facet key, never by the
                                    // instance key.
                                    if (equipmentParameterDictionary.ContainsKey(facet.Key.ToString()))
                                    {
                                        var allGenieParameters = equipmentParameterDictionary[facet.Key.ToString()];
                                        var updateTable = GetEquipmentParameterTable(updates);

                                        foreach (var genieEquipmentParameterEntry in allGenieParameters)
                                        {
                                            // Each parameter entry keeps the cluster it came from.
                                            // Its old record is cleared there first and then
                                            // looked up by equipment name and parameter name.
                                            var projectCluster = project.Clusters.FirstOrDefault(p => p.Key == genieEquipmentParameterEntry.ClusterKey);
                                            EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(projectCluster, updateTable, genieEquipmentParameterEntry);
                                            var existingEquipmentParaRecord = projectCluster?.EquipmentParameterFromDbf.FirstOrDefault(existingRecord => existingRecord["EQUIP"].Equals(genieEquipmentParameterEntry.EquipmentName) && existingRecord["NAME"].Equals(genieEquipmentParameterEntry.Name));

                                            if (existingEquipmentParaRecord != null)
                                            {
                                                // As for equipment, the pending row is searched
                                                // before CLUSTER changes, so it is matched on the
                                                // old cluster name.
                                                var updateRecord = GetExistingRecordForEquipmentPara(updateTable, existingEquipmentParaRecord);

                                                // The CLUSTER column becomes empty when no valid
                                                // data facet remains, and the target cluster's
                                                // identifier otherwise.
                                                existingEquipmentParaRecord["CLUSTER"] = projects.Count == 0 ? string.Empty : cluster.Identifier;

                                                if (updateRecord == null)
                                                {
                                                    updateTable.UpdateRecords.Add(existingEquipmentParaRecord);
                                                }

                                                if (cluster.EquipParameterData == null)
                                                {
                                                    updates.LoadEquipData(cluster);
                                                }

                                                // When the target map lacks the key, the list from
                                                // the source cluster's map is updated and added
                                                // under the same key, so both clusters' maps then
                                                // hold the same List object. The source cluster's
                                                // map must hold the key at this point.
                                                if (!cluster.EquipParameterData.EquipParamKeyMap.ContainsKey(facet.Key.ToString()))
                                                {
                                                    var equipParaList = projectCluster.EquipParameterData.EquipParamKeyMap[facet.Key.ToString()];
                                                    UpdateEquipmentParameters(equipParaList, genieEquipmentParameterEntry, cluster, projects.Count == 0);
                                                    cluster.EquipParameterData.EquipParamKeyMap.Add(facet.Key.ToString(), equipParaList);
                                                }
                                                else
                                                {
                                                    var equipParaList = cluster.EquipParameterData.EquipParamKeyMap[facet.Key.ToString()];
                                                    UpdateEquipmentParameters(equipParaList, genieEquipmentParameterEntry, cluster, projects.Count == 0);
                                                }
                                            }
                                            else
                                            {
                                                // Without a DBF row, a pending row is matched on the
                                                // old cluster name, the equipment name and the
                                                // parameter name, the last two ignoring case. It is
                                                // then moved to the end of UpdateRecords with its
                                                // new CLUSTER.
                                                var equipmentParaRecord = updateTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["CLUSTER"].Equals(genieEquipmentParameterEntry.ClusterName) && existingRecord["EQUIP"].Equals(genieEquipmentParameterEntry.EquipmentName, System.StringComparison.OrdinalIgnoreCase) && existingRecord["NAME"].Equals(genieEquipmentParameterEntry.Name, System.StringComparison.OrdinalIgnoreCase));

                                                if (equipmentParaRecord != null)
                                                {
                                                    updateTable.UpdateRecords.Remove(equipmentParaRecord);
                                                    equipmentParaRecord["CLUSTER"] = projects.Count == 0 ? string.Empty : cluster.Identifier;
                                                    updateTable.UpdateRecords.Add(equipmentParaRecord);
                                                }

                                                if (!cluster.EquipParameterData.EquipParamKeyMap.ContainsKey(facet.Key.ToString()))
                                                {
                                                    var equipParaList = projectCluster.EquipParameterData.EquipParamKeyMap[facet.Key.ToString()];
                                                    UpdateEquipmentParameters(equipParaList, genieEquipmentParameterEntry, cluster, projects.Count == 0);
                                                    cluster.EquipParameterData.EquipParamKeyMap.Add(facet.Key.ToString(), equipParaList);
                                                }
                                                else
                                                {
                                                    var equipParaList = cluster.EquipParameterData.EquipParamKeyMap[facet.Key.ToString()];
                                                    UpdateEquipmentParameters(equipParaList, genieEquipmentParameterEntry, cluster, projects.Count == 0);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The instance is unloaded after every facet, whether or not the facet
                            // was handled, and also when handling it throws.
                            facet.Instance?.Unload(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates in place the first entry with the same ElementKey and Name. If nothing matches,
        /// the list is unchanged.
        /// </summary>
        private static void UpdateEquipmentParameters(List<EquipmentParameters> equipmentParameterList, EquipmentParameters genieEquipmentParameterEntry, Cluster cluster, bool isDefaultCluster)
        {
            var equipmentParameter = equipmentParameterList.FirstOrDefault(p => p.ElementKey == genieEquipmentParameterEntry.ElementKey && p.Name == genieEquipmentParameterEntry.Name);
            if (equipmentParameter != null)
            {
                equipmentParameter.ClusterName = cluster.Identifier;
                equipmentParameter.ClusterKey = cluster.Key;
                equipmentParameter.IsDefaultCluster = isDefaultCluster;
            }
        }

        /// <summary>
        /// Returns the pending row that matches the equipment record on SOCOID and NAME, compared
        /// ordinally, or null. A record with no SOCOID column is matched against an empty string.
        /// </summary>
        private static IDictionary<string, string> GetExistingRecordForEquipment(Tools.UpdateTable updateTable, IDictionary<string, string> existingEquipmentRecord)
        {
            string soCoId = existingEquipmentRecord.ContainsKey("SOCOID") ? existingEquipmentRecord["SOCOID"] : string.Empty;

            var updateRecord = updateTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["SOCOID"].Equals(soCoId) && existingRecord["NAME"].Equals(existingEquipmentRecord["NAME"]));
            return updateRecord;
        }

        /// <summary>
        /// Same lookup for parameter rows, matched on EQUIP, NAME and CLUSTER. A record without a
        /// CLUSTER column is compared as empty.
        /// </summary>
        private static IDictionary<string, string> GetExistingRecordForEquipmentPara(Tools.UpdateTable updateTable, IDictionary<string, string> equipmentParameterRecord)
        {
            string clusterName = equipmentParameterRecord.ContainsKey("CLUSTER") ? equipmentParameterRecord["CLUSTER"] : string.Empty;
            var updateRecord = updateTable.UpdateRecords.FirstOrDefault(existingRecord => existingRecord["EQUIP"].Equals(equipmentParameterRecord["EQUIP"]) && existingRecord["NAME"].Equals(equipmentParameterRecord["NAME"]) && existingRecord["CLUSTER"].Equals(clusterName));
            return updateRecord;
        }

        /// <summary>
        /// Changes the subscription settings of the generated project's ini file on disk through a
        /// tool project opened on its folder. The file is then added back to the generated content;
        /// the edit is done first, and AddFile is given the edited file's path.
        /// </summary>
        public static void UpdateCitectSettings(
            VjcProject vjcProject,
            List<string> sectionNames,
            Dictionary<string, string> sectionParameters)
        {
            FileInfo citectFile = vjcProject.Generated.GetFile("Citect.ini");
            Tools.VjcProject project =
                new Tools.VjcProject(citectFile.DirectoryName, Tools.ProjectState.Generated);
            project.UpdateSubscriptionSettings(sectionNames, sectionParameters);
            vjcProject.Generated.AddFile("Citect.ini", citectFile.FullName);
        }

        /// <summary>
        /// Returns a new dictionary on each call, so a caller that changes it does not affect other
        /// callers.
        /// </summary>
        public static Dictionary<string, string> GetCitectUaDriverSettings()
        {
            Dictionary<string, string> citectSections = new Dictionary<string, string>();
            citectSections.Add("SessionTimeout", "3600000");
            citectSections.Add("Subscription1PublishingInterval", "1000");
            return citectSections;
        }

        /// <summary>
        /// True when the client session holds data under the project identifier, or under
        /// uniqueIdentifier when one is given. A null uniqueIdentifier means only the project is
        /// checked. The || short-circuits, so the second read is skipped when the first finds data.
        /// </summary>
        public static bool IsForceRefreshRequired(string projectIdentifier, IClientSession clientSession, string uniqueIdentifier = null)
        {
            var returnValue = false;
            if (clientSession.ReadData(projectIdentifier) != null || (uniqueIdentifier != null && clientSession.ReadData(uniqueIdentifier) != null))
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the project identifier and the bin and config paths into the generated project's
        /// ini file through VjcConfiguration. It then removes the file entry from the generated
        /// content and adds it back from the same path. The paths come from the arguments; the
        /// public BinPath and ConfigPath fields are not read here.
        /// </summary>
        public static void UpdateCitectIni(VjcProject vjcProject, string binPath, string configPath)
        {
            FileInfo citectFile = vjcProject.Generated.GetFile("Citect.ini");
            Tools.VjcConfiguration vjcConfiguration = new Tools.VjcConfiguration(citectFile.FullName);
            vjcConfiguration.UpdateCitectInformation(vjcProject.Identifier, binPath, configPath);

            vjcProject.Generated.RemoveFile("Citect.ini");
            vjcProject.Generated.AddFile("Citect.ini", citectFile.FullName);
        }
    }
}
