/*
 * Builds a one-time report snapshot of the application folder tree and the asset workspaces.
 * LoadApplicationReportData creates the item containers, then walks the tree from
 * ApplicationRoot.Instance through CreateFolderRecord, which recurses through GetSubfolder and
 * GetInstanceRecord. Only ApplicationInstance entries in folders become instance records, each
 * carrying its interface links and modified parameters. Asset workspaces are then read from
 * AssetWorkspaceRoot.Instance with position data but without links or parameters. The IsLoaded
 * flag makes later calls on the same object return without rereading anything.
 */
#region using directives
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;

#pragma warning restore 1591

#endregion

namespace JaldeMex.ProcessExpert.Application.Extension
{
    /// <summary>
    /// Contains class identifying location of application graph in Repository and report information about it.
    /// </summary>
    [Persistible]
    public class ApplicationReportData : Data.Entity, Systems.ReportGeneration.IApplicationReportData
    {
        /// <summary>
        /// Set only after both trees have been read, so a load that throws leaves it false and the
        /// next call starts over with fresh containers.
        /// </summary>
        private bool IsLoaded = false;
        public ApplicationReportItems ApplicationReportItems { get; set; }

        /// <summary>
        /// Loads ApplicationReport data
        /// </summary>
        public void LoadApplicationReportData()
        {
            if (!IsLoaded)
            {
                // Containers are created before the walk so the Add and AddRange calls below never
                // hit a null list.
                this.ApplicationReportItems = new ApplicationReportItems()
                {
                    FolderRecords = new List<FolderInfo>(),
                    InstanceRecords = new List<ApplicationInstanceInfo>(),
                    AssetWorkSpaces = new System.Collections.Generic.List<FoundationEssentials.Reporting.AssetWorkSpace>()
                };

                // Produces a record even for an empty root; whether it is reported is decided
                // below.
                FolderInfo applicationFoderRecord = CreateFolderRecord(ApplicationRoot.Instance);

                // The root is reported only if it has at least one subfolder or one
                // ApplicationInstance record. For example, a root whose only instances are not
                // ApplicationInstance objects and which has no folders is left out, while a root
                // with one empty subfolder is kept.
                if (applicationFoderRecord != null && (
                    (applicationFoderRecord.InstanceRecords != null && applicationFoderRecord.InstanceRecords.Any()) ||
                    (applicationFoderRecord.SubfolderInfo != null && applicationFoderRecord.SubfolderInfo.Any())))
                {
                    this.ApplicationReportItems.FolderRecords.Add(applicationFoderRecord);
                }

                // Workspaces are reported whether or not the folder tree was added.
                var assetWorkspace = CreateAssetWorkspaceRecord(AssetWorkspaceRoot.Instance);
                this.ApplicationReportItems.AssetWorkSpaces.AddRange(assetWorkspace);
                IsLoaded = true;
            }
        }

        // Creates Assetworkspace Record. 
        private System.Collections.Generic.List<FoundationEssentials.Reporting.AssetWorkSpace> CreateAssetWorkspaceRecord(AssetWorkspaceRoot assetWorkspaceRoot)
        {
            var assetWorkspaceList = new System.Collections.Generic.List<FoundationEssentials.Reporting.AssetWorkSpace>();
            // Every workspace yields one entry, even when it has no application instances.
            foreach (AssetWorkSpace assetWorkSpace in assetWorkspaceRoot.AssetWorkSpaces)
            {
                var assetWorkspaceToReport = new FoundationEssentials.Reporting.AssetWorkSpace()
                {
                    Identifier = assetWorkSpace.Identifier,
                    Location = assetWorkSpace.FullPath,
                    ApplicationInstances = new System.Collections.Generic.List<ApplicationInstanceInfo>()
                };

                // Unlike the folder walk, every instance here is recorded regardless of its type,
                // and no Key, links or parameters are copied.
                foreach (Instantiation.Instance appInstance in assetWorkSpace.ApplicationInstances)
                {
                    // TemplateVersion reads appInstance.Template.Version, so each instance is
                    // expected to have a Template set.
                    var instanceRecord = new ApplicationInstanceInfo()
                    {
                        Identifier = appInstance.Identifier,
                        Description = appInstance.Description,
                        FullPath = appInstance.FullPath,
                        TemplateIdentifier = appInstance.TemplateIdentifier,
                        TemplateVersion = appInstance.Template.Version.ToString(),
                        Area = appInstance.Area
                    };
                    // Position data is matched on InstanceKey equal to the instance Key, and the
                    // first match wins. With no match, X, Y and both filter flags keep their
                    // default values.
                    LinkedInstancePosition instancePostionData = assetWorkSpace.InstancesPostionData.FirstOrDefault(x => x.InstanceKey == appInstance.Key);
                    if (instancePostionData != null)
                    {
                        instanceRecord.X = instancePostionData.Position.X;
                        instanceRecord.Y = instancePostionData.Position.Y;
                        instanceRecord.IsDisabledFiltered = instancePostionData.IsDisabledFiltered;
                        instanceRecord.IsUnlinkedFiltered = instancePostionData.IsUnlinkedFiltered;
                    }

                    assetWorkspaceToReport.ApplicationInstances.Add(instanceRecord);
                }

                assetWorkspaceList.Add(assetWorkspaceToReport);
            }

            return assetWorkspaceList;
        }

        /// <summary>
        /// Fills the same fields as GetSubfolder does for nested folders, so the root and its
        /// descendants share one record shape.
        /// </summary>
        private FolderInfo CreateFolderRecord(Instantiation.Folder applicationFolderRecord)
        {
            {
                var folder = new FolderInfo()
                {
                    Identifier = applicationFolderRecord.Identifier,
                    Description = applicationFolderRecord.Description,
                    FullPath = applicationFolderRecord.FullPath,
                    Alias = applicationFolderRecord.Alias,
                    Area = applicationFolderRecord.Area,
                    SubfolderInfo = new List<FolderInfo>(),
                    InstanceRecords = new List<ApplicationInstanceInfo>()
                };
                // Subfolders are appended first, then this folder's own application instances.
                GetSubfolder(applicationFolderRecord?.Folders).ForEach(subfolder => folder.SubfolderInfo.Add(subfolder));
                GetInstanceRecord(applicationFolderRecord).ForEach(instance => folder.InstanceRecords.Add(instance));
                return folder;
            }
        }

        /// <summary>
        /// Recurses once per nesting level and keeps the source hierarchy. For example, root A
        /// holding folder B, which holds folder C, gives A.SubfolderInfo = [B] and B.SubfolderInfo
        /// = [C]. Within each folder, instances are collected before subfolders.
        /// </summary>
        private IList<FolderInfo> GetSubfolder(IEnumerable<Instantiation.Folder> applicationSubFoldersRecords)
        {
            var subFolderList = new List<FolderInfo>();
            // A null folder collection yields an empty list, so callers can append the result
            // without checking it.
            if (applicationSubFoldersRecords != null)
            {
                foreach (var subFolder in applicationSubFoldersRecords)
                {
                    var folderInfo = new FolderInfo()
                    {
                        Identifier = subFolder.Identifier,
                        Description = subFolder.Description,
                        FullPath = subFolder.FullPath,
                        Alias = subFolder.Alias,
                        Area = subFolder.Area,
                        SubfolderInfo = new List<FolderInfo>(),
                        InstanceRecords = new List<ApplicationInstanceInfo>()
                    };

                    GetInstanceRecord(subFolder).ForEach(instance => folderInfo.InstanceRecords.Add(instance));

                    GetSubfolder(subFolder.Folders).ForEach(folder => folderInfo.SubfolderInfo.Add(folder));

                    subFolderList.Add(folderInfo);
                }
            }
            return subFolderList;
        }

        /// <summary>
        /// Returns records only for ApplicationInstance entries. A null Instances collection gives
        /// an empty list.
        /// </summary>
        private IList<ApplicationInstanceInfo> GetInstanceRecord(Instantiation.Folder applicationSubFoldersRecord)
        {
            var applicationInstanceInfoList = new List<ApplicationInstanceInfo>();
            if (applicationSubFoldersRecord.Instances != null)
            {
                foreach (Instantiation.Instance instance in applicationSubFoldersRecord.Instances)
                {
                    ApplicationInstanceInfo applicationInstanceInfo;
                    // Instances of any other type are skipped without notice.
                    if (TryCreateApplicationInstanceRecord(instance, out applicationInstanceInfo))
                    {
                        applicationInstanceInfoList.Add(applicationInstanceInfo);
                    }
                }
            }
            return applicationInstanceInfoList;
        }

        /// <summary>
        /// Follows the Try pattern: it returns false with a null result when the instance is not an
        /// ApplicationInstance, and otherwise returns true with a fully built record.
        /// </summary>
        private bool TryCreateApplicationInstanceRecord(Instantiation.Instance instanceRecord, out ApplicationInstanceInfo result)
        {
            ApplicationInstance appInstance = instanceRecord as ApplicationInstance;
            if (appInstance != null)
            {
                var applicationInstanceInfo = new ApplicationInstanceInfo()
                {
                    Identifier = appInstance.Identifier,
                    Description = appInstance.Description,
                    FullPath = appInstance.FullPath,
                    TemplateIdentifier = appInstance.TemplateIdentifier,
                    TemplateVersion = appInstance.Template.Version.ToString(),
                    Key = appInstance.Key,
                    Area = appInstance.Area,
                    ModifiedParameters = new List<ApplicationInstanceParameter>(),
                    InterfaceLinks = new List<FoundationEssentials.Reporting.InterfaceLink>()
                };

                // Each link is reduced to the identifiers of its two instances and two interfaces.
                // All four ends must be set, because each is dereferenced.
                if (appInstance.InterfaceLinks != null && appInstance.InterfaceLinks.Any())
                {
                    foreach (var link in appInstance.InterfaceLinks)
                    {
                        var entry = new FoundationEssentials.Reporting.InterfaceLink();
                        entry.SourceInstanceName = link.SourceInstance.Identifier;
                        entry.SourceInterfaceIdentifier = link.SourceInterface.Identifier;
                        entry.DestinationInstanceName = link.DestinationInstance.Identifier;
                        entry.DestinationInterfaceIdentifier = link.DestinationInterface.Identifier;

                        applicationInstanceInfo.InterfaceLinks.Add(entry);
                    }
                }

                // Only parameters the instance reports as modified are listed, with their values
                // copied as they are.
                if (appInstance.ModifiedInstanceParameters != null && appInstance.ModifiedInstanceParameters.Any())
                {
                    foreach (var param in appInstance.ModifiedInstanceParameters)
                    {
                        var entry = new ApplicationInstanceParameter();
                        entry.FullPath = param.FullPath;
                        entry.Name = param.Name;
                        entry.Category = param.Category;
                        entry.Description = param.Description;
                        entry.Value = param.Value;

                        applicationInstanceInfo.ModifiedParameters.Add(entry);
                    }
                }

                result = applicationInstanceInfo;
                return true;
            }
            result = null;
            return false;
        }
    }
}
