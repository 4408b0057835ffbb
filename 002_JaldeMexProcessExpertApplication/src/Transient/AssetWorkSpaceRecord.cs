/*
 * Moves one asset workspace and its instance links to and from CSV rows. On export, the
 * constructor that takes an AssetWorkSpace feeds Write, which emits the workspace columns and
 * builds one instance record for each application instance. On import, Read pulls the workspace
 * columns from a CsvDeserializer, and the caller fills InstanceRecords. Import then creates,
 * updates or deletes the workspace in the AssetWorkspaceRoot singleton according to Action. Import
 * also registers the records in a map shared across all workspaces, keyed by instance and template
 * identifier.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class AssetWorkSpaceRecord : IExternalizable
    {
        /// <summary>
        /// Set only by the AssetWorkSpace constructor, and Write reads it. A record built from an
        /// identifier string cannot be written.
        /// </summary>
        AssetWorkSpace assetWorkSpaceLocal;
        public List<AssetWorkspaceInstanceRecord> InstanceRecords { get; set; }
        private bool IsCSVImport { get; set; }
        public bool IsRowItemNotMatching { get; set; }
        public int RowItemCount { get; set; }
        public string Action { get; set; }
        public string WorkspaceIdentifier { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// Export defaults: each written workspace row asks for Create at location Root.
        /// </summary>
        public AssetWorkSpaceRecord(AssetWorkSpace assetWorkSpace)
        {
            assetWorkSpaceLocal = assetWorkSpace;
            Action = "Create";
            Location = "Root";
            WorkspaceIdentifier = assetWorkSpace.Identifier;
            InstanceRecords = new List<AssetWorkspaceInstanceRecord>();
        }

        /// <summary>
        /// Import path. Action and Location stay null until Read or Import fills them.
        /// </summary>
        public AssetWorkSpaceRecord(string identifier)
        {
            WorkspaceIdentifier = identifier;
            InstanceRecords = new List<AssetWorkspaceInstanceRecord>();
        }

        /// <summary>
        /// Columns are written in this order: action, location and identifier. The Action value
        /// goes under the "WithoutLeadingComma" name, so it opens the row.
        /// </summary>
        public void Write(IWriter writer)
        {
            writer.Write("WithoutLeadingComma", Action);
            writer.Write("Location", Location);
            writer.Write("Identifier", WorkspaceIdentifier);

            // Adds records to InstanceRecords rather than writing them here, so the caller can
            // write them after this row. Each call adds one record for every instance again.
            foreach (Instance instance in assetWorkSpaceLocal.ApplicationInstances)
            {
                AssetWorkspaceInstanceRecord assetWorkspaceInstanceRecord = new AssetWorkspaceInstanceRecord(instance, assetWorkSpaceLocal);
                InstanceRecords.Add(assetWorkspaceInstanceRecord);
            }
            // Ends the workspace row with a line break written as its own value.
            writer.Write("Link", Environment.NewLine, new OptionCollection { ValueMode = ValueMode.AsIndependentProperty });
        }

        /// <summary>
        /// The reader must be a CsvDeserializer, because every access below casts to it.
        /// </summary>
        public void Read(IReader reader)
        {
            IsCSVImport = true;

            // Skips parameter columns, meaning headers that contain the lowercase text
            // "parameter"; the remaining headers are handed to ReadContents one at a time.
            IEnumerable<string> csvHeaders = ((CsvDeserializer)reader).Headers.Where(item => !item.Contains("Parameter".ToLower()));
            IsRowItemNotMatching = false;
            // Flags a row whose cell count differs from the header count, for example 5 headers
            // against 4 cells. Reading still goes on.
            if (((CsvDeserializer)reader).Headers.Length != ((CsvDeserializer)reader).RowItem.Length)
            {
                IsRowItemNotMatching = true;
            }
            RowItemCount = ((CsvDeserializer)reader).RowCount;

            foreach (string currentCsvHeader in csvHeaders)
            {
                ReadContents(reader, currentCsvHeader);
            }
        }

        /// <summary>
        /// Matches the header after invariant lowercasing, so "$Location" and "$LOCATION" both set
        /// Location. Headers with no matching case are ignored.
        /// </summary>
        protected virtual void ReadContents(IReader reader, string elementName)
        {
            string elementNameCompare = elementName.ToLowerInvariant();
            switch (elementNameCompare)
            {
                case "$location":
                    Location = reader.Read<string>(elementName);
                    break;

                // Only a header that lowercases to exactly ":$action" sets Action.
                case ":$action":
                    Action = reader.Read<string>(elementName);
                    break;

                case "$identifier":
                    WorkspaceIdentifier = reader.Read<string>(elementName);
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the workspace already exists and Action is neither Update nor
        /// Delete, such as Create on an existing identifier. Every other outcome returns false,
        /// including Delete of a missing workspace, which changes nothing. The Action comparisons
        /// are case-sensitive.
        /// </summary>
        public bool Import(ImportResult importResult, Dictionary<KeyValuePair<string,string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            AssetWorkspaceRoot assetWorkspaceRoot = AssetWorkspaceRoot.Instance;
            // A missing or blank action counts as Create.
            if(string.IsNullOrWhiteSpace(Action))
            {
                Action = "Create";
            }

            bool isWorkSpaceExists = assetWorkspaceRoot.AssetWorkSpaces.Any(item => item.Identifier == WorkspaceIdentifier);
            // Create and Update both create a missing workspace, so an Update row for an unknown
            // identifier adds it and counts it as Created.
            if (isWorkSpaceExists == false && (Action == "Create" || Action == "Update"))
            {
                AssetWorkSpace assetWorkSpace = assetWorkspaceRoot.CreateWorkSpace(WorkspaceIdentifier);
                UpdateInstanceInfoForWorkSpace(assetWorkSpace, instanceToWorkSpaceMap);
                importResult.WorkSpaceSummaryInfo.Created++;
            }
            else if (isWorkSpaceExists == true && Action == "Update")
            {
                AssetWorkSpace assetWorkSpace = assetWorkspaceRoot.AssetWorkSpaces.First(item => item.Identifier == WorkspaceIdentifier);
                assetWorkspaceRoot.UpdateWorkspace(assetWorkSpace);
                UpdateInstanceInfoForWorkSpace(assetWorkSpace, instanceToWorkSpaceMap);
                string notificationData = string.Format(CultureInfo.InvariantCulture,
                        "{0} is updated", WorkspaceIdentifier);
                NotificationHelper.SendNotification("Update", WorkspaceIdentifier, notificationData, "WorkSpace", false);
                importResult.WorkSpaceSummaryInfo.Updated++;
                // Cleared so that a handled existing workspace is not reported as already
                // existing.
                isWorkSpaceExists = false;
            }
            else if (isWorkSpaceExists == true && Action == "Delete")
            {
                AssetWorkSpace assetWorkSpace = assetWorkspaceRoot.AssetWorkSpaces.First(item => item.Identifier == WorkspaceIdentifier);
                assetWorkspaceRoot.DeleteWorkSpace(assetWorkSpace);
                importResult.WorkSpaceSummaryInfo.Deleted++;
                isWorkSpaceExists = false;
            }

            // The caller learns that an existing workspace was left untouched.
            return isWorkSpaceExists;
        }

        /// <summary>
        /// Stamps each record with the workspace key, then groups the records under the
        /// (InstanceIdentifier, TemplateIdentifier) pair. For example, instance "P1" of template
        /// "T" placed in two workspaces ends up as one key with a list of two records.
        /// </summary>
        private void UpdateInstanceInfoForWorkSpace(AssetWorkSpace workSpace, Dictionary<KeyValuePair<string,string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            foreach (var currentTuple in InstanceRecords)
            {
                KeyValuePair<string, string> pair = new KeyValuePair<string, string>(currentTuple.InstanceIdentifier, currentTuple.TemplateIdentifier);

                currentTuple.WorkspaceKey = workSpace.Key;
                if (instanceToWorkSpaceMap.ContainsKey(pair))
                {
                    instanceToWorkSpaceMap[pair].Add(currentTuple);
                }
                else
                {
                    instanceToWorkSpaceMap.Add(pair, new List<AssetWorkspaceInstanceRecord> { currentTuple });
                }
            }
        }
    }
}
