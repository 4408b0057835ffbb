/*
 * Exports application instances and their folder hierarchy to files through a serialization
 * formatter, in two flows. In the message flow, ExportPlantModelHierarchy writes an XML file for a
 * system, project and executable into a temporary file and records the outcome in a static
 * dictionary keyed by the export file name. A later CompleteExportApplicationInstances message
 * reaches CompleteExport, which reads that record, sends notifications on failure, copies the
 * temporary files into the generated-files folder and removes the record. The command flow,
 * Execute, writes to a randomly named file in the temporary folder and returns the file names if
 * the client reports an available path. Both flows go through ExecuteExport, which gathers
 * exportables into an ApplicationExportRecord and then unloads the exported instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Application.Source.Model;
using JaldeMex.ProcessExpert.FoundationServices;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// Export command that is also a message subscriber; its static members keep state shared by
    /// every export handled in the process.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1724:TypeNamesShouldNotMatchNamespaces",
        Justification = "To reduce the conflicts between namespace and Type Export.")]
    public class ApplicationExport : Export
    {
        /// <summary>
        /// Set only by a .csv export in ExecuteExport and returned by Execute, so it keeps the name
        /// from the most recent .csv export, or an empty string if none has run.
        /// </summary>
        private static string uniquePendingInterfaceFileName = string.Empty;

        /// <summary>
        /// Records live from ExportPlantModelHierarchy until CompleteExport removes them, keyed by
        /// the "System_Project_Executable.xml" name that both handlers build the same way.
        /// </summary>
        private static Dictionary<string, ExportFileDetails> currentExportFilesDetails = new Dictionary<string, ExportFileDetails>();
        
        /// <summary>
        /// Appended directly to a random name, so it must include the dot; ".csv" also makes
        /// ExecuteExport write the pending interface file.
        /// </summary>
        [DataMember]
        public string FileExtension { get; set; }

        /// <summary>
        /// Export the plant model hierarchy of the given instances
        /// </summary>
        [Subscribe(Source = typeof(object), Message = typeof(ExportApplicationInstances))]
        public static void ExportPlantModelHierarchy(object serviceHub, ExportApplicationInstances exportMessage)
        {
            string exportErrorMessage = string.Empty;
            string exportLogMessage = string.Empty;
            var exportedFilePath = string.Empty;
            var exportSuccess = false;

            // If any parent is an ApplicationRoot, only the roots are kept, e.g. parents [Root,
            // FolderA] become [Root].
            List<ApplicationFolder> instanceParentFolders = InstanceHelper.GetParentFolders(exportMessage.Instances);
            if (instanceParentFolders.Any(item => item is ApplicationRoot))
            {
                instanceParentFolders.RemoveAll(item => !(item is ApplicationRoot));
            }
            var instanceParentFoldersObject = instanceParentFolders.Select(item => (object)item).ToList();
            var instancesObject = exportMessage.Instances.Select(item => (object)item).ToList();
            // systemUid stays null when no PeSystem has this identifier; the attribute is still
            // added with that value.
            var pemSystem = PeSystem.All.FirstOrDefault(x => x.Identifier == exportMessage.SystemName);
            var systemUid = pemSystem == null ? null : pemSystem.Key.ToString();
            var attributes = new Dictionary<string, string>()
                {
                    { "Version", "4.6" },
                    { "SystemName", exportMessage.SystemName },
                    { "SystemUID", systemUid },
                    { "ProjectName", exportMessage.ProjectName },
                    { "ExecutableName", exportMessage.ExecutableName },
                    { "ExecutionDomain", exportMessage.ExecutionDomain },
                };

            OptionCollection options = new OptionCollection();
            options.Add("Attributes", attributes);

            // Must match GetExportFileName, otherwise CompleteExport cannot find the record; e.g.
            // "S1", "P1", "E1" give "S1_P1_E1.xml".
            string exportFileName = string.Format("{0}_{1}_{2}{3}", exportMessage.SystemName, exportMessage.ProjectName, exportMessage.ExecutableName, ".xml");
            var generatedFilesPath = Systems.Helper.GetGeneratedFilesPath(exportMessage.SystemName);
            string exportFilePath = Path.Combine(generatedFilesPath, exportFileName);

            if (!Directory.Exists(generatedFilesPath))
            {
                var message = string.Format(
                    CultureInfo.InvariantCulture, "Path does not exist : {0}", generatedFilesPath);
                // With a missing folder, the recorded path is the folder itself, not the file.
                exportedFilePath = generatedFilesPath;
                exportErrorMessage = message;
                exportLogMessage = "Invalid path";
            }
            else
            {
                try
                {
                    exportedFilePath = exportFilePath;
                    // The export is written to the temporary copy; the real file is only created
                    // later when CompleteExport copies it over.
                    string tempFilePath = GetTempFilePath(exportFilePath);
                    PlatformServiceHub.Instance.Logger.Info(
                        CultureInfo.InvariantCulture, "Started exporting plant model hierarchy and variables: {0}", tempFilePath);
                    // No single target; each parent folder adds its exportables using the overload
                    // that takes the instance list.
                    ExecuteExport(null, instanceParentFoldersObject, tempFilePath, options, instancesObject);
                    PlatformServiceHub.Instance.Logger.Info(
                        CultureInfo.InvariantCulture, "Exported plant model hierarchy and variables: {0}", tempFilePath);
                    exportSuccess = true;
                }
                catch (ConcurrentUsageException e)
                {
                    exportErrorMessage = e.Message;
                    exportLogMessage = e.Message;
                }
                catch (IOException)
                {
                    var message = string.Format(
                        CultureInfo.InvariantCulture, "File is being used by another process : {0}", exportFilePath);
                    exportErrorMessage = message;
                    exportLogMessage = "File is being used by another process";
                }
                finally
                {
                    // Records the failure even when an exception not caught here propagates; for
                    // caught errors the call after the try block replaces this entry with the same
                    // values.
                    if (!exportSuccess)
                    {
                        AddCurrentExportFileDetails(exportFileName, exportedFilePath, exportErrorMessage, exportLogMessage, false);
                    }
                }
            }

            AddCurrentExportFileDetails(exportFileName, exportedFilePath, exportErrorMessage, exportLogMessage, exportSuccess);
        }

        /// <summary>
        /// Adding current export file details to a collection
        /// </summary>
        private static void AddCurrentExportFileDetails(string fileName, string exportFilePath, string errorMessage,
            string logMessage, bool exportSuccess)
        {
            var exportFileDetails = new ExportFileDetails()
                {
                    ExportedFilePath = exportFilePath,
                    ExportErrorMessage = errorMessage,
                    ExportLogMessage = logMessage,
                    ExportSuccess = exportSuccess
                };

            // Remove before Add so a repeated export of the same file replaces the old record
            // instead of throwing on a duplicate key.
            if (currentExportFilesDetails.ContainsKey(fileName))
            {
                currentExportFilesDetails.Remove(fileName);
            }
            currentExportFilesDetails.Add(fileName, exportFileDetails);
        }

        ///<summary>Get hmi export file name</summary> 
        private static string GetExportFileName(CompleteExportApplicationInstances exportMessage)
        {
            return string.Format("{0}_{1}_{2}{3}", exportMessage.SystemName, exportMessage.ProjectName, exportMessage.ExecutableName, ".xml");            
        }

        /// <summary>
        /// Completion of Export process 
        /// </summary>
        [Subscribe(Source = typeof(object), Message = typeof(CompleteExportApplicationInstances))]
        public static void CompleteExport(object serviceHub, CompleteExportApplicationInstances exportMessage)
        {
            string exportFileName = GetExportFileName(exportMessage);
            ExportFileDetails exportFileDetails;
            // No record, for example when no export ran or it was already completed, leaves the
            // details null and the handler does nothing.
            currentExportFilesDetails.TryGetValue(exportFileName, out exportFileDetails);
            if (exportFileDetails != null)
            {
                // A failed export is reported only when the completion message says the overall
                // operation succeeded.
                if (exportMessage.OnSuccess && !exportFileDetails.ExportSuccess)
                {
                    SendErrorNotification(exportMessage.SystemName, exportFileDetails.ExportedFilePath,
                        exportFileDetails.ExportErrorMessage, exportFileDetails.ExportLogMessage);
                }
                else if (exportMessage.OnSuccess && !exportMessage.ExportedVariables)
                {
                    // The message carries the error text here, and it is used both as the
                    // user-facing message and the log text; the folder, not the file, is reported.
                    string errorMessage = exportMessage.ExportErrorMessage;
                    string logMessage = exportMessage.ExportErrorMessage;
                    SendErrorNotification(exportMessage.SystemName,
                        Path.GetDirectoryName(exportFileDetails.ExportedFilePath), errorMessage, logMessage);
                }

                // This check is independent of the branches above, so the file is still copied
                // even when the variables-missing error was just sent.
                if (exportFileDetails.ExportSuccess && exportMessage.OnSuccess)
                {
                    string exportedFilePath = exportFileDetails.ExportedFilePath;
                    // The helper returns true only after a path-too-long or access-denied failure,
                    // so the .xsy copy runs after success, an IOException or a missing temporary
                    // file, but not after those two errors.
                    bool isCopied = CopyTempFileToExportFolder(exportedFilePath, exportMessage.SystemName);
                    if (exportMessage.ExportedVariables && !isCopied)
                    {
                        // The variables file has the same name with the .xsy extension, e.g.
                        // "S1_P1_E1.xml" becomes "S1_P1_E1.xsy", and is copied from its own
                        // "Temp_" file.
                        CopyTempFileToExportFolder(Path.ChangeExtension(exportedFilePath, ".xsy"), exportMessage.SystemName);
                    }
                }
                // The record is dropped whether or not the completion message reported success.
                currentExportFilesDetails.Remove(exportFileName);
            }
        }

        /// <summary>
        /// Copying the exported files from temporary folder to actual export folder 
        /// </summary>
        private static bool CopyTempFileToExportFolder(string filePath, string systemName)
        {
            var hasPathTooLongException = false;
            string tempFilePath = GetTempFilePath(filePath);
            // If there is no temporary file, nothing is copied or reported and the method returns
            // false.
            if (File.Exists(tempFilePath))
            {
                try
                {
                    // Overwrite is allowed, so an earlier export at the same path is replaced.
                    File.Copy(tempFilePath, filePath, true);
                }
                catch (PathTooLongException)
                {
                    // PathTooLongException derives from IOException, so it has to be caught before
                    // the general IOException handler.
                    hasPathTooLongException = true;
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "Path is too long : {0}", filePath);
                    SendErrorNotification(systemName, filePath, errorMessage, "Path is too long");
                }
                catch (IOException exception)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, "File is being used by another process : {0}", filePath);
                    string logMessage = exception.Message;
                    SendErrorNotification(systemName, filePath, errorMessage, logMessage);
                }
                catch (UnauthorizedAccessException exception)
                {
                    // Access-denied shares the same flag, which makes the caller skip the .xsy
                    // copy too.
                    hasPathTooLongException = true;
                    string errorMessage = string.Format(CultureInfo.InvariantCulture,
                        "Path is not accessible : {0}. Folder path needs to be shared, reachable by system server and user logged in needs to have write accesss to the folder",
                        Path.GetDirectoryName(filePath) ?? filePath);
                    string logMessage = exception.Message;
                    SendErrorNotification(systemName, filePath, errorMessage, logMessage);
                }
                finally
                {
                    // The temporary file is deleted whatever the copy's outcome, so a failed copy
                    // cannot be retried from it.
                    File.Delete(tempFilePath);
                }
            }
            // Returns true only when a PathTooLongException or UnauthorizedAccessException was
            // caught.
            return hasPathTooLongException;
        }

        ///<summary>Send notifications when the export is not successful</summary> 
        private static void SendErrorNotification(string systemName, string exportFilePath, string errorMessage, string logMessage)
        {
            PlatformServiceHub.Instance.Logger.Error(CultureInfo.InvariantCulture,
                "Unable to generate plant model hierarchy/variables files : {0}, Error : {1}",
                exportFilePath, logMessage);
            // The audit is moved to progress before being marked failed; users get a generic
            // notification followed by the specific error.
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            NotificationHelper.SendNotification("Export", systemName,
                "Unable to generate plant model hierarchy/variables files", "System", false);
            NotificationHelper.SendNotification("Export", systemName,
                errorMessage, "System", false);
            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
        }

        private static string GetTempFilePath(string filePath)
        {
            // E.g. "D:\Gen\S1_P1_E1.xml" maps to "Temp_S1_P1_E1.xml" in the user's temp folder, so
            // only the file name is kept.
            return Path.Combine(Path.GetTempPath(), "Temp_" + Path.GetFileName(filePath));
        }
        
        /// <summary>
        /// Exporting Application  
        /// </summary>
        public static void ExecuteExport(object Target, List<object> AllTargets, string filePath,
            OptionCollection options, IList<object> assignedInstances)
        {
            string fileExtension = Path.GetExtension(filePath);
            // The record is told whether an instance list was given; the command flow passes null,
            // the message flow passes the instances.
            var aer = new ApplicationExportRecord(assignedInstances == null);
            // Removes any earlier file at the path before the formatter opens it.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            IFormatter formatter = new SerializationProvider().OpenWrite(filePath, options);
            formatter.SetValue("Operation", "Export");
            // Target must implement IMultiExportable or the cast throws; casting the formatter to
            // dynamic picks the AddExportables overload from its runtime type.
            if (Target != null)
            {
                ((IMultiExportable)Target).AddExportables(aer, (dynamic)formatter);
            }

            // A null target list is treated as empty.
            foreach (var item in AllTargets ?? Enumerable.Empty<object>())
            {
                if (assignedInstances != null)
                {
                    ((IMultiExportable)item).AddExportables(aer, (dynamic)formatter, assignedInstances);
                }
                else
                {
                    ((IMultiExportable)item).AddExportables(aer, (dynamic)formatter);
                }
            }
            // Writing happens only here, after every target has added its exportables to the
            // record.
            aer.Export(formatter);

            (formatter as IDisposable)?.Dispose();
            // Only .csv exports also write the pending interface links, to a randomly named file
            // in the temporary folder whose name is kept in the static field for Execute.
            if (fileExtension == ".csv")
            {
                uniquePendingInterfaceFileName = string.Format(
                    CultureInfo.InvariantCulture, "{0}{1}", Path.GetRandomFileName(), fileExtension);
                string uniquePendingInterfaceFilePath = Path.Combine(Folders.Temporary, uniquePendingInterfaceFileName);
                IFormatter pendingInterfaceFormatter =
                    new SerializationProvider().OpenWrite(uniquePendingInterfaceFilePath, options);
                ApplicationPendingInterfaceLink pendingInterfaceLink = new ApplicationPendingInterfaceLink(aer);
                pendingInterfaceLink.Export(pendingInterfaceFormatter);
                (pendingInterfaceFormatter as IDisposable)?.Dispose();
            }
            // Instances are unloaded after export; with an explicit list only those are unloaded.
            if (assignedInstances != null)
            {
                assignedInstances.ForEach(s => (s as ApplicationInstance).Unload(false));
            }
            else
            {
                // Union gives each instance once, even if it is both an exported instance and a
                // linked one.
                aer.ApplicationInstances.Union(aer.LinkedInstances.Keys).ForEach(s => s.Unload(false));
            }
        }

        public override Result Execute()
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>() 
            {
                { "Version", "4.1.something" }
            };
            OptionCollection options = new OptionCollection();
            options.Add("Attributes", attributes);

            // Path.GetRandomFileName already has an extension, so e.g. "k3d9a2qz.x1p" plus ".csv"
            // gives "k3d9a2qz.x1p.csv", whose extension is still ".csv".
            string uniqueExportFileName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", Path.GetRandomFileName(), FileExtension);
            string uniqueExportFilePath = Path.Combine(Folders.Temporary, uniqueExportFileName);

            // Starts the export notifications and audit before any file is written.
            NotificationHelper.SendNotification("Export", "Export", "", "", true);
            NotificationHelper.SendNotification("", "", "", "", true);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            // AllTargets must be a List<object> or the cast throws; a null instance list means
            // every instance in the record is unloaded afterward.
            ExecuteExport(Target, (List<object>)AllTargets, uniqueExportFilePath, options, null);

            ExportApplicationFeedback exportFeedback = new ExportApplicationFeedback(new ExportApplicationTask());
            // Asks the client through the service hub whether an export path is available; the
            // reply decides the result.
            ExportApplicationFeedbackReply feedbackResult = (ExportApplicationFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(exportFeedback);
            if (!feedbackResult.IsPathAvailable)
            {
                // The export file has already been written to the temporary folder when the client
                // reports no path; only the audit and the result mark it aborted.
                SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                return new Result
                {
                    IsSuccess = false
                };
            }
            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            // Returns the export file name and the pending interface file name; the second is the
            // static field's current value, which only a .csv export sets.
            return new ResultObjectList<string>
            {
                Result = new List<string> { uniqueExportFileName, uniquePendingInterfaceFileName },
                IsSuccess = true
            };
        }
    }
}
