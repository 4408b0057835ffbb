/*
 * Represents one instance's placement in an asset workspace as a CSV row. The export constructor
 * copies names, location and the stored position and filter flags from the instance and workspace,
 * and Write emits them. Read fills the same fields back from a CsvDeserializer by header name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class AssetWorkspaceInstanceRecord: IExternalizable
    {
        public string WorkspaceIdentifier { get; set; }
        public long WorkspaceKey { get; set; }
        public string Action { get; set; }
        public string Position { get; set; }
        public string TemplateIdentifier { get; set; }
        public string InstanceLocation { get; set; }
        public string InstanceName { get; set; }
        public string InstanceIdentifier { get; set; }
        public bool IsDisabledFiltered { get; set; }
        public bool IsUnlinkedFiltered { get; set; }

        /// <summary>
        /// Action is always Create on export. Position and both filter flags stay null and false
        /// when the workspace has no position entry for this instance.
        /// </summary>
        public AssetWorkspaceInstanceRecord(Instance inst, AssetWorkSpace workspace)
        {
            TemplateIdentifier = inst.TemplateIdentifier;
            Action =  "Create";
            WorkspaceIdentifier =  workspace.Identifier;
            // Requires the instance to have a parent, whose full path becomes InstanceLocation.
            InstanceLocation = inst.Parent.FullPath;
            InstanceName =  inst.Name;
            InstanceIdentifier =  inst.Identifier;

            // Finds the position entry by instance key; only the first match is used.
            LinkedInstancePosition linkedInstancePosition =
             workspace.InstancesPostionData.FirstOrDefault(k => k.InstanceKey == inst.Key);
            if (linkedInstancePosition != null)
            {
                // Wraps "X,Y" in double quotes so the inner comma stays inside one CSV cell. For
                // example, X 10 and Y 20 give "\"10,20\"".
                Position = string.Format("\"{0},{1}\"", linkedInstancePosition.Position.X, linkedInstancePosition.Position.Y);
                IsDisabledFiltered = linkedInstancePosition.IsDisabledFiltered;
                IsUnlinkedFiltered = linkedInstancePosition.IsUnlinkedFiltered;
            }
        }

        /// <summary>
        /// Opens with a line break, so each instance row starts on its own line after the workspace
        /// row.
        /// </summary>
        public void Write(IWriter writer)
        {
            // The line break is a separate value; Action then goes under "WithoutLeadingComma" so
            // it opens the row.
            writer.Write("Link", Environment.NewLine, new OptionCollection {ValueMode = ValueMode.AsIndependentProperty});
            writer.Write("WithoutLeadingComma", Action);
            writer.Write("InstanceLocation", InstanceLocation);
            writer.Write("InstanceName", InstanceName);
            writer.Write("InstanceIdentifier", InstanceIdentifier);
            // Needs a non-null TemplateIdentifier. Surrounding whitespace is trimmed only in the
            // written value.
            writer.Write("TemplateIdentifier", TemplateIdentifier.TrimStart().TrimEnd());
            writer.Write("\"$Position(X,Y)\"", Position);
            // bool.ToString gives "True" or "False", which bool.TryParse in ReadContents accepts
            // back.
            writer.Write("$IsDisabledFiltered", IsDisabledFiltered.ToString());
            writer.Write("$IsUnlinkedFiltered", IsUnlinkedFiltered.ToString());
        }


        private bool IsCSVImport { get; set; }
        public bool IsRowItemNotMatching { get; set; }
        public int RowItemCount { get; set; }

        /// <summary>
        /// The reader must be a CsvDeserializer because of the casts. Headers containing lowercase
        /// "parameter" are skipped, and a header/cell count mismatch only sets
        /// IsRowItemNotMatching.
        /// </summary>
        public void Read(IReader reader)
        {
            IsCSVImport = true;
            IEnumerable<string> csvHeaders = ((CsvDeserializer)reader).Headers.Where(item => !item.Contains("Parameter".ToLower()));

            IsRowItemNotMatching = false;
            if (((CsvDeserializer)reader).Headers.Length != ((CsvDeserializer)reader).RowItem.Length)
            {
                IsRowItemNotMatching = true;
            }

            RowItemCount = ((CsvDeserializer)reader).RowCount;
            // WorkspaceIdentifier comes from the deserializer's TemplateIdentifier property, not
            // from a column.
            WorkspaceIdentifier = ((CsvDeserializer)reader).TemplateIdentifier;

            foreach (string currentCsvHeader in csvHeaders)
            {
                ReadContents(reader, currentCsvHeader);
            }
        }

        /// <summary>
        /// Compares headers after invariant lowercasing. The position case matches the quoted
        /// header exactly as Write emits it, quotes included.
        /// </summary>
        protected virtual void ReadContents(IReader reader, string elementName)
        {
            bool result = false;
            string elementNameCompare = elementName.ToLowerInvariant();

            switch (elementNameCompare)
            {
                case "$templateidentifier":
                    TemplateIdentifier = reader.Read<string>(elementName);
                    break;

                case "\"$position(x,y)\"":
                    Position = reader.Read<string>(elementName);
                    break;

                case "$instanceidentifier":
                    InstanceIdentifier = reader.Read<string>(elementName);
                    break;

                case "$isdisabledfiltered":
                    result = false;

                    // An unparsable value such as "yes" leaves the flag unchanged, false unless
                    // set earlier.
                    if (bool.TryParse(reader.Read<string>(elementName), out result))
                    {
                        IsDisabledFiltered = result;
                    }
                    break;

                case "$isunlinkedfiltered":
                    result = false;

                    if (bool.TryParse(reader.Read<string>(elementName), out result))
                    {
                        IsUnlinkedFiltered = result;
                    }
                    break;

                case "$instancelocation":
                    InstanceLocation = reader.Read<string>(elementName);
                    break;
                    
                case "$instancename":
                    InstanceName = reader.Read<string>(elementName);
                    break;

                // Only a header that lowercases to ":$action" sets Action.
                case ":$action":
                    Action = reader.Read<string>(elementName);
                    break;
            }
        }

        public void Import(
            object o,
            Dictionary<AssetWorkspaceInstanceRecord, long> listOfLinkedInstances,
            ImportResult infoParamImportResult,
            List<ApplicationInstanceInfo> instanceRecords,
            List<ConflictInstanceRecordInfo> listOfConflictInstances,
            bool isRelativePath)
        { }
    }
}
