/*
 * Holds the fixed text for the executable build, deployment and mapping features. Some entries are
 * bare labels or keys. Others are message templates with numbered placeholders in composite-format
 * syntax. Passed to String.Format, a template needs at least as many arguments as its highest
 * index plus one, or it throws FormatException. All entries are compile-time constants, so
 * assemblies that reference them embed the literal text.
 */
namespace JaldeMex.ProcessExpert.Executable
{
    public static class TextResources
    {
        public const string Build = "Build";
        /// <summary>
        /// A key with no space, kept apart from DisplayBuildAll, which is the spaced text for the
        /// same action.
        /// </summary>
        public const string BuildAll = "BuildAll";
        public const string DisplayBuildAll = "Build All";
        public const string GenerateAndBuild = "Generate and Build";
        public const string OpenBuiltProject = "Open Built Project";
        public const string CloseBuiltProject = "Close Built Project";
        public const string CreateExecutable = "Create Executable";
        /// <summary>
        /// The executable group name for the ProcessExpert.Executable build tasks. 
        /// Used to group the related executable build tasks for one main executable build task and so that 
        /// they can be ignored by shell build tasks.
        /// </summary>
        public const string Executable = "Executable";
        /// <summary>
        /// The warning message used to indicate that the executable is present on a deployment target, while deleting the executable.
        /// </summary>
        public const string DeleteDeployedExecutable = "The executable has already been deployed. Are you sure you want to continue? ";
        public const string MapService = "Map Service";
        public const string MapHardware = "Map Hardware";
        public const string UnmapHardware = "Unmap Hardware";
        /// <summary>
        /// One placeholder; for example, an argument of Modbus formats to "Not Supported Service
        /// Modbus".
        /// </summary>
        public const string NotSupportedService = "Not Supported Service {0}";
        public const string ServiceMappingNotPerformed = "Service Mapping is not performed";
        public const string BuildFailed = "Build is Unsuccessful";
        public const string Executables = "Executables";
        public const string Mapping = "Mapping";
        /// <summary>
        /// Needs two arguments: {0} fills the "because" slot and {1} is the engine name that
        /// follows "engine".
        /// </summary>
        public const string CannotDeleteServiceMapping = "Unable to modify or remove the Service Mapping because {0} is already deployed to engine {1}";
        /// <summary>
        /// The error message used to indicate that the executable is present on a deployment target, while deleting the executable.
        /// </summary>
        public const string ExecutableDeleteMessage = "Unable to delete the Executable because it is already deployed";
        public const string ExecutableDomain = "Executable Domain";
        /// <summary>
        /// Two placeholders joined by a hyphen; arguments A and B produce "... for A - B, already
        /// exist."
        /// </summary>
        public const string ServiceMappingNotImported = "Service Mapping is not overwritten for {0} - {1}, already exist.";
        public const string ServiceMappingNotImportedNoServiceHanlder = "Service mapping is not imported for {0}, no service handlers exist for {1}";
        /// <summary>
        /// Needs five arguments. {0}{1} have no separator, so the two values run together, followed
        /// by three slash-separated values.
        /// </summary>
        public const string HardwareMappingNotImported = "Hardware mapping is not done for {0}{1} - {2}/{3}/{4}";
        /// <summary>
        /// Uses the highest index here: seven arguments (0 to 6). Index pairs {0}{1} and {5}{6}
        /// join without separators.
        /// </summary>
        public const string HardwareMappingSkippedDuringImport = "Skipped Hardware mapping for {0}{1} - {2}/{3}, {4} for {5}{6}";
        public const string CommunicationMappingNotImported = "Communication mapping is not done for {0}/{1} - {2}/{3}";
        public const string CommunicationMappingSkippedDuringImport = "Skipped Communication mapping for {0}/{1} - {2}/{3}";
        /// <summary>
        /// Placeholders joined by underscores. Arguments P, Q, R give "Mapping with P_Q_R is
        /// skipped because it is duplicate."
        /// </summary>
        public const string DuplicateImportmapping = "Mapping with {0}_{1}_{2} is skipped because it is duplicate.";        
        public const string MappingExist = "Mapping already exist";

        /// <summary>
        /// A fragment that starts with "due to" rather than a full sentence, so it reads only when
        /// appended after other text. DeviceSizeNotAvailable has the same shape.
        /// </summary>
        public const string ResourceNotAvailableForMapping = "due to unavailability of {0}/{1}";
        public const string ClientResourceNotAvailableForMapping = "Client Resource is not available for communication mapping - {0}";
        public const string ServerResourceNotAvailableForMapping = "Server Resource is not available for communication mapping - {0}";
        public const string ScannerResourceNotAvailableForMapping = "IOScanner Item is not available for communication mapping - {0}";
        /// <summary>
        /// {0} appears twice, so one argument fills both spots. The template still needs two
        /// arguments because {1} is used.
        /// </summary>
        public const string ScanningNetworkNotAvailableForMapping = "Either I/O scanning is not enabled for {0} or {0} and {1} are not connected to the same network";
        public const string DeviceSizeNotAvailable = "due to unavailibility of size, expcted size {0}, actual size {1}";

        public const string ProcessMappings = "Processed mapping(s)";
        public const string HardwareMappingCreationSkipped = "Mapping creation for {0} is skipped.";
        public const string HardwareMappingUpdateSkipped = "Mapping updation for {0} is skipped.";
        public const string HardwareMappingUpdated = "{0} updated for project facet {1} from {2} to {3}";
        public const string BuildSkippedDuringGenerateAndBuild = "Build for {0} is skipped - locked for modification.";
        public const string CannotDeleteProject = "Unable to delete the project because one or more executable(s) are already deployed";
        public const string StartBuild = "Starting build operation...";
        public const string GenerateAndBuildAbortMessage = "Generation is completed but only the build is aborted!";
        public const string ImportHardwareMapping = "Import Mappings";
        public const string ImportHardwareMappingFailed = "Import not successful because all mappings are invalid";
        /// <summary>
        /// {0} completes the sentence after "because". The ImportHwMappingSchema* fragments below
        /// each begin with "of", so they read as that completion.
        /// </summary>
        public const string ImportHardwareMappingSchemaFailed = "Import not successful because {0}";
        /// <summary>
        /// Takes three arguments, like DuplicateImportmapping, but the third follows a colon rather
        /// than an underscore.
        /// </summary>
        public const string IncompatibleMappingMessage = "Mapping with {0}_{1}:{2} is skipped because HW Mapping Types are not compatible.";
        public const string ControlExecutable = "ControlExecutable";
        public const string ImportHardwareMappingAborted = "Import is aborted by user";
        public const string InvalidProjectFacet = "Project facet record does not exist";
        public const string InvalidTopologyInstance = "Hardware instance record does not exist";
        public const string DuplicateExists = "Duplicate mappings exists";
        /// <summary>
        /// Four counts in fixed order. Created 3, Updated 1, Deleted 0 and Skipped 2 give "Import
        /// Summary: Created(3), Updated(1), Deleted(0), Skipped(2)".
        /// </summary>
        public const string ImportSummary = "Import Summary: Created({0}), Updated({1}), Deleted({2}), Skipped({3})";
        public const string MappingSkipped = "Mapping with {0}_{1} : {2} is skipped because value does not exist.";
        public const string ImportDataValidationStarted = "Data validation for import in progress";
        public const string ImportDataValidationCompleted = "Data validation for import completed";
        /// <summary>
        /// Ends with a colon and a trailing space, so text appended after it stays separated.
        /// </summary>
        public const string ImportHwMappingSchemaInvalidColumnHeader = "of following invalid column header(s) : ";
        public const string ProjectFacetValueEmpty = "Mapping with {0}_{1} is skipped because project facet value is missing.";
        public const string TopologyEntityValueEmpty = "Mapping with {0}_{1} is skipped because topology entity value is missing.";
        public const string ImportHwMappingSchemaIncorrectNumberOfColumnHeaders = "of missing or incorrect column header(s). ";
        public const string ImportHwMappingSchemaMissingComma = "of missing comma separators.";
        public const string ImportHwMappingDuplicateColumn = "of duplicate columns in header(s).";
        /// <summary>
        /// Has no placeholders, so the message cannot show the actual sizes; it states only that
        /// both being 0 is rejected.
        /// </summary>
        public const string InvalidReadWriteSizeMessage = "Both 'Read size' and 'Write size' cannot be 0.";
    }
}
