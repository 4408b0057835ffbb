/*
 * Holds English notification texts as compile-time string constants: bare labels such as action
 * and status names, and composite-format templates whose {n} placeholders are filled by
 * string.Format. Because they are const, each value is copied into every assembly that uses it
 * when that assembly compiles, so edited text reaches callers only after they are rebuilt. A
 * template needs at least as many arguments as its highest placeholder index plus one, or
 * string.Format throws FormatException; extra arguments are ignored.
 */
namespace JaldeMex.ProcessExpert.Core.Resources
{
    public static class NotificationResources
    {
        /// <summary>
        /// Single-placeholder template: string.Format(Created, "Pump1") gives "Pump1 is created".
        /// </summary>
        public const string Created = "{0} is created";
        public const string EthernetNetworkCreated = "{0} - Ethernet network is created";
        /// <summary>
        /// Bare action names with no placeholders, usable as text without formatting.
        /// </summary>
        public const string Create = "Create";
        public const string Cleanup = "Cleanup";
        public const string Paste = "Paste";
        public const string Update = "Update";
        public const string Delete = "Delete";
        public const string Attach = "Attach";
        public const string Detach = "Detach";
        public const string Attached = "{0} is attached";
        public const string Detached = "{0} is detached";
        public const string Move = "Move";
        public const string Add = "Add";
        public const string Remove = "Remove";
        public const string Save = "Save";
        public const string SaveAs = "Save as";
        public const string Deleted = "{0} is deleted";
        public const string ContentRepositoryFolderDeleted = "Content Repository Folder '{0}' is deleted";
        public const string Opened = "{0} is opened";
        public const string Closed = "{0} is closed";
        public const string Saved = "{0} is saved";
        /// <summary>
        /// Two arguments: string.Format(SavedAs, "A", "B") gives "A is saved as B".
        /// </summary>
        public const string SavedAs = "{0} is saved as {1}";
        /// <summary>
        /// Four arguments: string.Format(PropertyNotification, "Speed", "M1", 10, 20) gives "Speed
        /// (M1) is updated from 10 to 20".
        /// </summary>
        public const string PropertyNotification = "{0} ({1}) is updated from {2} to {3}";
        public const string PropertyUpdateNotification = "{0} ({1}) is updated";
        /// <summary>
        /// Three arguments, the last one appended after the dash.
        /// </summary>
        public const string PropertyNotificationNotSuccessful = "{0} ({1}) is  not updated - {2}";
        public const string Exported = "{0} is exported";
        public const string ExportSummary = "Export summary: Exported ({0}) devices.";
        public const string HwMappingExported = "Hardware mapping is exported to {0}";
        /// <summary>
        /// Four arguments; the three dots between {2} and {3} are literal text, so ("Log", 5, "a",
        /// "b") gives "Log is exported (5 records between a...b)".
        /// </summary>
        public const string ExportedPeriod = "{0} is exported ({1} records between {2}...{3})";
        public const string PropertiesUpdated = "{0} properties updated";
        public const string Pasted = "{0} is pasted";
        public const string Canceled = "{0} is cancelled";
        public const string Discarded = "{0} is discarded";
        /// <summary>
        /// Three arguments, the second and third shown in parentheses.
        /// </summary>
        public const string Moved = "{0} is moved from ({1}) to ({2})";
        public const string MultipleEntities = "Multiple Entities";
        public const string Imported = "{0} is imported";
        public const string ImportedExecutables = "Executables imported for {0}";
        public const string Added = "{0} is added";
        public const string Removed = "{0} is removed";
        public const string Skipped = "{0} is skipped";
        /// <summary>
        /// Two arguments: the item and then the workspace.
        /// </summary>
        public const string NotAddedWorkspace = "{0} is not added to Workspace {1}";
        public const string Overridden = "{0} is overridden";
        public const string Updated = "{0} is updated";
        public const string NotUpdated = "{0} was not updated because no changes were found";
        public const string ItemIsNotExported = "{0} is not exported";
        public const string ItemIsNotImported = "{0} is not imported";
        public const string ItemIsNotCreated = "{0} is not created";
        public const string FacetsNotAssigned = "Facet(s) not assigned";
        public const string ItemIsNotUpdated = "{0} is not updated";
        public const string ItemIsNotUpdatedAsNotExists = "{0} is not updated - the device does not exist";
        public const string ItemIsNotDeleted = "{0} is not deleted";
        public const string ItemIsNotMoved = "{0} is not moved";
        public const string NotSuccessful = "Not successful";
        public const string CompletedWithErrors = "Completed with errors";
        public const string CompletedWithAnalyzeError = "Completed with analyze errors";
        /// <summary>
        /// Plain words with no placeholders.
        /// </summary>
        public const string Value = "Value";
        public const string Undefined = "undefined";
        /// <summary>
        /// Editor templates take one argument inserted into the middle of the text, for example
        /// "Open X Editor".
        /// </summary>
        public const string EditorOpened = "{0} Editor";
        public const string OpenEditor = "Open {0} Editor";
        public const string CloseEditor = "Close {0} Editor"; 
        public const string SaveEditor = "Save {0}";
        /// <summary>
        /// Three arguments: the subject and then the two bounds of the range.
        /// </summary>
        public const string CreatedMessage = "{0} created between {1} and {2}";
        public const string DeletedMessage = "{0} deleted between {1} and {2}";
        /// <summary>
        /// Status words with no placeholders.
        /// </summary>
        public const string InProgress = "In-Progress";
        public const string Completed = "Completed";
        public const string CompletedWithWarnings = "Completed with warnings";
        public const string Failed = "Failed";
        public const string Aborted = "Aborted";
        /// <summary>
        /// Two arguments: the action is {0} and its target is {1}.
        /// </summary>
        public const string AbortMessage = "The action {0} for {1} has been aborted.";
        public const string StartedStatus = "Started";
        public const string OpenedStatus = "Opened";
        public const string ClosedStatus = "Closed";
        public const string Export ="Export";
        public const string Import = "Import";
        public const string Items = "Items";
        public const string ItemSkippedBecauseItExistsMessage = "{0} is skipped - it already exists.";
        /// <summary>
        /// Lowercase fragments with no placeholders.
        /// </summary>
        public const string LockedForModification = "locked for modification";
        public const string LockedForViewing = "locked for viewing";
        /// <summary>
        /// Two arguments; the second is placed after "not found in".
        /// </summary>
        public const string ItemNotCreatedBecauseItemIsNotFound = "{0} is not created - not found in {1}.";
        public const string NotMovedMessage = "{0} is not moved - locked for modification";
        public const string NotExportedMessage = "{0} is not exported - locked for modification";
        /// <summary>
        /// Placeholders sit inside single quotes: ("D1", "T1") gives "'D1' - device is not created
        /// as template 'T1' is locked".
        /// </summary>
        public const string DeviceNotCreatedTemplateLock = "'{0}' - device is not created as template '{1}' is locked";
        public const string DeviceNotUpdatedLock = "'{0}' - device is not updated as device is locked";
        /// <summary>
        /// Placeholder {1} appears twice and is filled from the same second argument each time, so
        /// two arguments are enough.
        /// </summary>
        public const string DeviceEthernetNetworkNotDeletedLock = "'Physical connection is not deleted between device '{0}' and Ethernet network '{1}' - Ethernet network '{1}' is locked";
        public const string DeviceEthernetNetworkNotCreatedLock = "Physical connection is not created between device '{0}' and Ethernet network '{1}' - Ethernet network '{1}' is locked";
        public const string TemplateNotDeviceType = "'{0}' - device is not created as template '{1}' is not device type";
        public const string TemplateNotFound = "'{0}' - device is not created as template '{1}' is not found";
        /// <summary>
        /// Only {1} is used, so string.Format still needs two arguments; the first is ignored, and
        /// passing just one throws FormatException.
        /// </summary>
        public const string DeviceNotCreated = "'{1}' - device is not created";
        public const string EthernetworkNotCreatedTemplateLock = "'{0}' - ethernet network is not created as template '{1}' is locked";
        public const string NotImportedMessage = "{0} is not imported - locked for modification";
        /// <summary>
        /// Two arguments: the moved item and then the item that holds the lock.
        /// </summary>
        public const string MoveLockedMessage = "Move not successful for {0} - {1} locked for modification";
        public const string ItemIsNotExportedLockedForModification = "{0} is not exported - locked for modification";
        public const string FailedToExportPlantModel = "Unable to generate plant model hierarchy/variables files";
        /// <summary>
        /// Path messages each take the path as their only argument.
        /// </summary>
        public const string LongPath = "Path is too long : {0}";
        public const string FileNotAccessible = "File is being used by another process : {0}";
        public const string FileAccessError = "Path is not accessible : {0}. Folder path needs to be shared, reachable by system server and user logged in needs to have write accesss to the folder";        
        public const string PathDoesNotExist = "Path does not exist : {0}";  
                  
        public const string ItemIsNotImportedLockedForModification = "{0} is not imported - locked for modification";
        public const string OpenProject = "Opening project";
        public const string CloseProject = "Closing project";
        /// <summary>
        /// Joins two arguments with one space between them.
        /// </summary>
        public const string HeaderMessage = "{0} {1}";
        public const string ItemIsNotDeletedLockedForModification = "{0} is not deleted - locked for modification";
        public const string ItemIsNotDeletedLockedForViewing = "{0} is not deleted - locked for viewing";
        public const string ItemIsNotCreatedLockedForModification = "{0} is not created - locked for modification";
        public const string FacetsNotAssignedLockedForModification = "Facet(s) not assigned - locked for modification";
        public const string ItemIsNotCreatedErrorMessage = "{0} is not created - {1}";
        /// <summary>
        /// Two arguments: the action and then the locked item.
        /// </summary>
        public const string TargetLockedForModification = "{0} is not successful - {1} locked for modification";
        /// <summary>
        /// Two arguments, the second in parentheses.
        /// </summary>
        public const string PropertyNotUpdated = "{0} ({1}) is not updated";
        public const string PropertyNotUpdatedLockedForModification = "{0} ({1}) is not updated - locked for modification";
        public const string ImportTargetLockedForModification = "Import is not successful - {0} locked for modification";
        public const string WaitingForUi = "Waiting for UI refresh...";
        public const string Map = "Map";
        public const string Unmap = "Unmap";
        /// <summary>
        /// Two arguments: the variable and then the position.
        /// </summary>
        public const string MappedMessage = "{0} is mapped at position {1}";
        public const string UnmappedMessage = "{0} is unmapped from position {1}";
        /// <summary>
        /// One argument each, naming the variable that is not mapped.
        /// </summary>
        public const string MapVariableErrorMessage = "{0} is not mapped - insufficient size";
        public const string MapVariablePositionNotFound = "{0} is not mapped - No Empty Space at position";
        public const string MapVariableAlreadyMapped = "{0} is not mapped - Variable is already mapped";
        /// <summary>
        /// Progress lines with no placeholders, ending in literal ellipses.
        /// </summary>
        public const string StartTemplateImport = "Starting template import...";
        public const string StartHierarchyGenerationImport = "Generating hierarchy...";
        public const string StartTemplateExport = "Starting template export...";
        public const string StartTemplatePurge = "Starting template purge...";
        public const string SaveTemplateExport = "Saving the templates in file to be exported...";
        public const string ValidateSignature = "Validating template signatures...";
        /// <summary>
        /// One argument, naming what is read.
        /// </summary>
        public const string DeserializeMessage = "Reading {0} from sbk file and preparing for import...";
        public const string GlobalTemplates = "Global Templates";
        public const string Template = "Template";
        /// <summary>
        /// Password action labels with no placeholders.
        /// </summary>
        public const string ManageSecretPhrase = "Manage Password";
        public const string ClearSecretPhrase = "Clear Password";
        public const string ValidateSecretPhrase = "Validate Password";
        /// <summary>
        /// Two arguments joined by "is".
        /// </summary>
        public const string OptionalSecurityServiceUpdate = "{0} is {1}";
        public const string ForgotSecretPhrase = "Forgot Password";
        /// <summary>
        /// Four counts in order: folders created, folders skipped, contents created, contents
        /// skipped; (2, 1, 5, 0) gives "...Folders - Created (2), Skipped (1). Contents - Created
        /// (5), Skipped (0)".
        /// </summary>
        public const string PasteFoldersAndContents = "Paste Summary: Folders - Created ({0}), Skipped ({1}). Contents - Created ({2}), Skipped ({3})";
        public const string PasteOnlyFolders = "Paste Summary: Folders - Created ({0}), Skipped ({1})";
        public const string PasteOnlyContents = "Paste Summary: Contents - Created ({0}), Skipped ({1})";
        public const string Overwritten = "{0} is overwritten";
        /// <summary>
        /// The '32' is fixed text, not a format argument; only {0} is substituted.
        /// </summary>
        public const string InvalidUniqueIdentifier = "{0} is not created - Identifier length must be less than or equal to '32' characters.";
        public const string UserContents = "User Contents";
        /// <summary>
        /// The escaped backslash yields the single-backslash string Systems\.
        /// </summary>
        public const string Systems = "Systems\\";
        public const string ContentSkippedAlreadyModifying = "The content {0} ({1}) is skipped - locked for modification";
        /// <summary>
        /// Two arguments: the item and then the data row.
        /// </summary>
        public const string ItemNotMatchingWithHeader = "Unable to import {0} because of missing or extra comma separators in data row {1}.";
        /// <summary>
        /// One argument; the XML variant takes a name where this one takes a row.
        /// </summary>
        public const string LinkWithOrphanEntry = "Unable to import Link because of missing or invalid data in row {0}.";
        public const string LinkWithOrphanEntryXML = "Unable to import Link because of missing or invalid data for {0}.";
        /// <summary>
        /// Starts with a space and has no subject, so it reads as a tail appended after other text.
        /// </summary>
        public const string ItemNotMatchingNotification = " because it has additional separators (,) in row : {0}";
        public const string ParentFolderMissing = "Unable to import {0} because parent folder cannot be created.";
        /// <summary>
        /// Two arguments; the Csv variant adds the data row as a third.
        /// </summary>
        public const string ImportIdentifierMissing = "Unable to import {0} because of missing {1}.";
        public const string ImportIdentifierMissingCsv = "Unable to import {0} because of missing {1} in data row {2}.";
        /// <summary>
        /// Lowercase nouns that fit the {1} slot above: ("Pump", Identifier) gives "Unable to
        /// import Pump because of missing identifier.".
        /// </summary>
        public const string Location = "location";
        public const string Identifier = "identifier";
        public const string InstanceName = "instance name";
        public const string TheFolder = "the folder";
        /// <summary>
        /// Safety password and mode labels with no placeholders.
        /// </summary>
        public const string ManageSafetySecretPhrase = "Manage Safety Password";
        public const string ClearSafetySecretPhrase = "Clear Safety Password";
        public const string ValidateSafetySecretPhrase = "Validate Safety Password";
        public const string ForgotSafetySecretPhrase = "Forgot Safety Password";
        public const string UnlockSafetyApplication = "Unlock Safety Application";
        public const string LockSafetyApplication = "Lock Safety Application";
        public const string SwitchToMaintenanceMode = "Switch to Mainatenance Mode";
        public const string SwitchToSafetyMode = "Switch to Safety Mode";
        public const string CalculatingSafetySignatureAction = "Calculating Safety Signature";
        /// <summary>
        /// Has no placeholder and no trailing space, so a caller appending a name must add its own
        /// separator.
        /// </summary>
        public const string CalculatingSafetySignature = "Calculating Safety Signature for";
        /// <summary>
        /// Plain labels with no placeholders.
        /// </summary>
        public const string UpdateFolderTemplates = "Updates templates in folder";
        public const string GenerateReport = "Generate Report";
    }
}
