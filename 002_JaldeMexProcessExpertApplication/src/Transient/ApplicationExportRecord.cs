/*
 * Collects selected application folders, instances, interface links and workspaces and writes them
 * through a formatter, choosing a plain path or a sectioned CSV path by the formatter's runtime
 * type. Callers fill ApplicationFolders (AddParentFolder pulls in ancestors),
 * ApplicationInstances, AssetWorkSpaces and the link records, then call Export. Both paths first
 * drop links whose source or destination is not among the selected instances, though the plain
 * path does so only while LinkedInstances is empty. The CSV path writes a comment line, then
 * folder, instance, link and workspace sections, each led by a header-writer object, and ends with
 * a notification summary; the plain path tallies its result from static counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Source.Model;
using JaldeMex.ProcessExpert.Application.Source.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using System.Text;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class ApplicationExportRecord : IExportable
    {
        /// <summary>
        /// The counters are static, so every export record in the process shares them; the plain
        /// export path zeroes them before it starts and turns them into result entries afterwards.
        /// </summary>
        private static int xmlNoOfFoldersExported;

        private static int xmlNoOfInstancesExported;
        private static int xmlNoOfLinksExported;
        /// <summary>
        /// Set once by the constructor and read only by the plain export path; the CSV path always
        /// sends its summary.
        /// </summary>
        private bool showProgressIndicator;
        private ApplicationInterfaceLink ApplicationInterfaceLink { get; set; }

        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public static int XmlNoOfLinksExported { get => xmlNoOfLinksExported; set => xmlNoOfLinksExported = value; }

        public static int XmlNoOfInstancesExported { get => xmlNoOfInstancesExported; set => xmlNoOfInstancesExported = value; }

        public static int XmlNoOfFoldersExported { get => xmlNoOfFoldersExported; set => xmlNoOfFoldersExported = value; }

        /// <summary>
        /// Reads and replaces the record list held by the private link object, which the link
        /// export then writes; GetLinksForSelectedInstances replaces the list through this setter.
        /// </summary>
        public IList<ApplicationInterfaceLinkRecord> ApplicationInterfaceLinkRecords
        {
            get
            {
                return ApplicationInterfaceLink.ApplicationInterfaceLinkRecords;
            }

            set
            {
                ApplicationInterfaceLink.ApplicationInterfaceLinkRecords = value;
            }
        }

        public IList<ApplicationPendingInterfaceLinkRecord> ApplicationInterfacePendingLinkRecords
        {
            get
            {
                return ApplicationPendingInterfaceLink.ApplicationInterPendingfaceLinkRecords;
            }
        }

        public AssetWorkspaceRoot AssetWorkspaceRoot { get; set; }
        public List<AssetWorkSpace> AssetWorkSpaces { get; set; }

        public string SystemIdentifer { get; set; }

        private ApplicationPendingInterfaceLink ApplicationPendingInterfaceLink { get; set; }
        public List<ApplicationFolder> ApplicationFolders { get; private set; }

        public List<ApplicationInstance> ApplicationInstances { get; private set; }

        /// <summary>
        /// Checked by the plain export path: while it is empty, links are filtered against the
        /// selected instances before export.
        /// </summary>
        public IDictionary<ApplicationInstance, ApplicationInstanceRecord> LinkedInstances { get; private set; }

        /// <summary>
        /// The pending-link object receives this record at construction, and the workspace root is
        /// taken from its shared Instance.
        /// </summary>
        public ApplicationExportRecord(bool showProgress)
        {
            ApplicationFolders = new List<ApplicationFolder>();
            ApplicationInstances = new List<ApplicationInstance>();
            ApplicationInterfaceLink = new ApplicationInterfaceLink();
            ApplicationPendingInterfaceLink = new ApplicationPendingInterfaceLink(this);

            AssetWorkspaceRoot = AssetWorkspaceRoot.Instance;
            AssetWorkSpaces = new List<AssetWorkSpace>();
            LinkedInstances = new Dictionary<ApplicationInstance, ApplicationInstanceRecord>();
            showProgressIndicator = showProgress;
        }

        public void Export(IFormatter formatter)
        {
            var result = new ExportResult();

            // The dynamic cast defers overload choice to run time, so a SimpleFormatter goes to
            // the plain path and a CsvFormatter to the sectioned CSV path; a formatter of any
            // other type matches no overload and the runtime binder throws. The result built here
            // is not returned to the caller.
            ExportInternal((dynamic)formatter, result);
        }

        private void WriteCsvStartComment(IFormatter formatter)
        {
            // Builds one line starting with ';' that carries a fixed export version, the local
            // time as month:day:year hour:minute in invariant format and SystemIdentifer, followed
            // by a newline; it is written through a header writer under a dummy name.
            var importWriter = new CsvHeaderWriter(string.Format(CultureInfo.InvariantCulture, "; Export Version={0} ,Created on={1} ,System={2}, Encoding=UTF-8", "2020", DateTime.Now.ToString("MM:dd:yyyy HH:mm", DateTimeFormatInfo.InvariantInfo), SystemIdentifer) + Environment.NewLine, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
            formatter.Serialize("PlaceHolder", importWriter);
        }

        public bool CanExport(out string reason)
        {
            // Export has no precondition here: the reason is always empty and the answer always
            // true.
            reason = string.Empty;
            return true;
        }

        private void ExportInternal(SimpleFormatter formatter, ExportResult result)
        {
            // Zeroing first keeps counts left by an earlier export on any record out of this
            // result.
            XmlNoOfFoldersExported = 0;
            XmlNoOfInstancesExported = 0;
            XmlNoOfLinksExported = 0;
            if(LinkedInstances.Count == 0)
            {
                GetLinksForSelectedInstances();
            }

            // Long-operation auditing is turned off on the current service context before any item
            // is written, on both export paths.
            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
            foreach (var folder in ApplicationFolders)
            {
                folder.Export(formatter, result);
            }

            foreach (var instance in ApplicationInstances)
            {
                instance.Export(formatter, result);
            }

            ApplicationInterfaceLink.Export(formatter, result);
            


            // Result entries come from the static counters after all exports have run, one entry
            // per count: a link counter of 3 adds three Link items.
            for (int i = 0; i < XmlNoOfLinksExported; i++)
            {
                result.Add(ExportResult.ExportedItem.Link);
            }

            for (int i = 0; i < XmlNoOfInstancesExported; i++)
            {
                result.Add(ExportResult.ExportedItem.Instance);
            }


            for (int i = 0; i < XmlNoOfFoldersExported; i++)
            {
                result.Add(ExportResult.ExportedItem.Folder);
            }          

            if (showProgressIndicator)
            {
                NotifySummary(result, false);
            }
        }

        /// <summary>
        /// Keeps a link only if both of its ends match a selected instance on identifier, template
        /// identifier and name together. Example: with instances A and B selected, a link from A to
        /// B stays, a link from A to C is dropped, and a link whose destination has B's identifier
        /// but another name is dropped too.
        /// </summary>
        private void GetLinksForSelectedInstances()
        {
            IList<ApplicationInterfaceLinkRecord> updatedLinks = new List<ApplicationInterfaceLinkRecord>();
            foreach (var applicationInterfaceLinkRecord in ApplicationInterfaceLinkRecords)
            {
                if (ApplicationInstances.Any(p => p.Identifier == applicationInterfaceLinkRecord.SourceInstanceIdentifier &&
                                               p.TemplateIdentifier == applicationInterfaceLinkRecord.SourceInstanceTemplateIdentifier &&
                                               p.Name == applicationInterfaceLinkRecord.SourceInstanceName) &&
                    ApplicationInstances.Any(p => p.Identifier == applicationInterfaceLinkRecord.DestinationInstanceIdentifier &&
                                               p.TemplateIdentifier == applicationInterfaceLinkRecord.DestinationInstanceTemplateIdentifier &&
                                               p.Name == applicationInterfaceLinkRecord.DestinationInstanceName))
                {
                    updatedLinks.Add(applicationInterfaceLinkRecord);                    
                }
            }
            // Replaces the link object's list, so dropped links stay gone for every later export
            // through this record.
            ApplicationInterfaceLinkRecords = updatedLinks;
        }

        private void ExportInternal(CsvFormatter formatter, ExportResult result)
        {
            // Unlike the plain path, the CSV path filters links on every call, whatever
            // LinkedInstances holds.
            GetLinksForSelectedInstances();
            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
           
            // Section order in the file is fixed: comment line, folders, instances, links,
            // workspaces.
            WriteCsvStartComment(formatter);
            ExportFolders(formatter, result);

            ExportInstances(formatter, result);

            ExportLinks(formatter, result);

            ExportWorkspaces(formatter, result);

            NotifySummary(result, true);
        }

        /// <summary>
        /// Adds the folder and then, recursively, its parent chain, stopping at a folder whose
        /// FullPath is already listed (ignoring case) or equals root in any casing. Each newly
        /// added folder gets a fresh record before it joins the list. Example: adding a folder
        /// whose parent P sits under root adds the folder, then P, then stops; adding a sibling of
        /// it later adds only the sibling and stops at P.
        /// </summary>
        public void AddParentFolder(ApplicationFolder folderToAdd)
        {
            if (!ApplicationFolders.Any(p => string.Equals(p.FullPath, folderToAdd.FullPath, StringComparison.OrdinalIgnoreCase)) && !string.Equals(folderToAdd.FullPath, "root", StringComparison.OrdinalIgnoreCase))
            {
                folderToAdd.FolderRecord = new ApplicationFolderRecord(folderToAdd);
                ApplicationFolders.Add(folderToAdd);
                AddParentFolder((ApplicationFolder)folderToAdd.Parent);
            }
        }

        private void ExportLinks(IFormatter formatter, ExportResult result)
        {
            ApplicationInterfaceLink.Export(formatter, result);
        }

        private void ExportWorkspaces(IFormatter formatter, ExportResult result)
        {
            // The first section lists every workspace as one row under a single header, with
            // IsHeader set to true for that pass.
            var header = new CSvHeaderWriter(
                              Environment.NewLine + ":WorkSpaces" + Environment.NewLine + ":$Action,$Location,$Identifier" + Environment.NewLine,
                              new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
            formatter.Serialize("PlaceHolder", header);
            ((ISetting)formatter).SetValue<bool>("IsHeader", true);
            foreach (var workspace in AssetWorkSpaces)
            {
                workspace.Export(formatter);
            }
            // A second pass writes one section per workspace, headed by its identifier and the
            // column names of its instance rows, exports its content into the result and closes it
            // with a newline.
            foreach (var workspace in AssetWorkSpaces)
            {
                header = new CSvHeaderWriter(
                              Environment.NewLine + ":WorkspaceIdentifier=" + workspace.Identifier + Environment.NewLine + ":$Action(Non_Editable),$InstanceLocation,$InstanceName,$InstanceIdentifier(Non_Editable),$TemplateIdentifier,\"$Position(X,Y)\",$IsDisabledFiltered,$IsUnlinkedFiltered",
                              new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
                formatter.Serialize("PlaceHolder", header);
                ((ISetting)formatter).SetValue<bool>("IsHeader", true);
                workspace.Export(formatter, result);
                header = new CSvHeaderWriter(Environment.NewLine, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
                formatter.Serialize("PlaceHolder", header);

            }
        }

        private void ExportInstances(CsvFormatter formatter, ExportResult result)
        {
            // Instances are grouped by template identifier and version together, each group sorted
            // by instance identifier; groups keep the order in which their key first appears.
            // Example: instances 5 and 2 of template T version 1 plus instance 7 of T version 2
            // give a T/1 section with 2 then 5, then a T/2 section with 7.
            var listOfTemplates = ApplicationInstances.GroupBy(p => new { p.Template.Identifier, p.Template.Version }).Select(g => new { TemplateIdentifier = g.Key, Instances = g.OrderBy(t => t.Identifier).ToList() });

            var closingWriter = new CsvHeaderWriter(Environment.NewLine, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });

            foreach (var item in listOfTemplates)
            {
                var headerString = Environment.NewLine + ":TemplateIdentifier=" + item.TemplateIdentifier.Identifier + " Version=" + item.TemplateIdentifier.Version + Environment.NewLine;
                // Groups from GroupBy are never empty, so this first instance is always present;
                // it is exported once through the one-argument overload while IsHeader is true,
                // before the data rows.
                var instance = item.Instances.FirstOrDefault();
                var headerWriter = new CSvHeaderWriter(
                              headerString,
                              new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
                formatter.Serialize("PlaceHolder", headerWriter);
                formatter.SetValue<bool>("IsHeader", true);
                instance.Export(formatter);

                headerWriter = new CSvHeaderWriter(Environment.NewLine, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
                formatter.Serialize("PlaceHolder", headerWriter);
                // IsHeader is cleared before the rows so each instance is written as data, and
                // each row is followed by a newline.
                formatter.SetValue<bool>("IsHeader", false);

                foreach (var singleInstance in item.Instances)
                {
                    singleInstance.Export(formatter, result);
                    formatter.Serialize("PlaceHolder", closingWriter);
                }
            }
        }

        private void ExportFolders(CsvFormatter formatter, ExportResult result)
        {
            // Place holder to fix issue related to next empty line
            var closingWriter = new CsvHeaderWriter(Environment.NewLine, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });

            // Removes from the list itself a folder whose identifier and path are both exactly
            // Root, so it neither heads nor joins any section.
            var foldersToRemove = ApplicationFolders.FirstOrDefault(p => p.Identifier == "Root" && p.FullPath == "Root");
            if (foldersToRemove != null)
            {
                ApplicationFolders.Remove(foldersToRemove);
            }

            // Folders are grouped by parameter count because each section header needs one
            // identifier, description and value column triple per parameter. Example: a count of 2
            // appends Parameter1.$Identifier, Parameter1.$Description, Parameter1.$Value and the
            // same three for Parameter2; a count of 0 leaves only the six base columns.
            var nestedFolders = ApplicationFolders.GroupBy(p => p.Parameters.Count()).Select(g => new { TotalParameters = g.Key, Folders = g.ToList() });
            foreach (var item in nestedFolders)
            {
                string headerString = ":Folders" + Environment.NewLine + ":$Action,$Location,$Identifier,$Alias,$Description,$Area";
                for (int i = 1; i <= item.TotalParameters; i++)
                {
                    string paramName = "Parameter" + i.ToString();
                    headerString = headerString + "," + paramName + ".$Identifier," + paramName + ".$Description," + paramName + ".$Value";
                }
                headerString = headerString + Environment.NewLine;               
                var headerWriter = new CsvHeaderWriter(headerString, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
                formatter.Serialize("PlaceHolder", headerWriter);

                foreach (var folder in item.Folders)
                {
                    folder.Export(formatter, result);
                    formatter.Serialize("PlaceHolder", closingWriter);
                }
            }
        }

        /// <summary>
        /// Sends one notification each for links, instances and folders, plus one for workspaces
        /// only on the CSV path; a null summary sends nothing.
        /// </summary>
        private static void NotifySummary(ExportResult summary, bool isCsv)
        {
            if (summary != null)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Export Summary for Link: Exported({0})", summary.LinksExported);
                NotificationHelper.SendNotification("Export", string.Empty, message, string.Empty, false);
                message = string.Format(CultureInfo.InvariantCulture, "Export Summary for Instance: Exported({0})", summary.InstancesExported);
                NotificationHelper.SendNotification("Export", string.Empty, message, string.Empty, false);
                message = string.Format(CultureInfo.InvariantCulture, "Export Summary for Folder: Exported({0})", summary.FoldersExported);
                NotificationHelper.SendNotification("Export", string.Empty, message, string.Empty, false);
                if (isCsv)
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Export Summary for Workspace: Exported({0})", summary.WorkspaceExported);
                    NotificationHelper.SendNotification("Export", string.Empty, message, string.Empty, false);
                }
            }
            
        }
    }
}
