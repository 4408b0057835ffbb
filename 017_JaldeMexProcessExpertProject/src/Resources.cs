namespace JaldeMex.ProcessExpert.Project
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Process Project resource constants.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Resources.")]
    public static class Resources
    {
        #region Public Fields

        #region Types of generate results

        /// <summary>
        /// Generate Results
        /// </summary>
        public const string Generate = "Generate";

        /// <summary>
        /// Refine
        /// </summary>
        public const string Refine = "Refine";

        /// <summary>
        /// Regenerate Results
        /// </summary>
        public const string Regenerate = "ReGenerate";

        /// <summary>
        /// Create Executable Results
        /// </summary>
        public const string Executables = "CreateExecutable";

        /// <summary>
        /// Facet result
        /// </summary>
        public const string Facet = "Facet";

        /// <summary>
        /// Assign result
        /// </summary>
        public const string Assign = "Assign";

        /// <summary>
        /// Reassign result
        /// </summary>
        public const string Reassign = "Reassign";

        /// <summary>
        /// Unassign result
        /// </summary>
        public const string Unassign = "Unassign";

        /// <summary>
        /// Unlink result
        /// </summary>
        public const string Unlink = "Unlink";

        /// <summary>
        /// Relink result
        /// </summary>
        public const string Relink = "Relink";

        /// <summary>
        /// Movement of Instances
        /// </summary>
        public const string Move = "Move";

        /// <summary>
        /// Represents Executable
        /// </summary>
        public const string Executable = "Executable";
        #endregion End - Types of generate results

        /// <summary>
        /// The empty identifier message
        /// </summary>
        public const string EmptyIdentifier = "Identifier cannot be empty.";

        /// <summary>
        /// Identifier not unique message.
        /// </summary>
        public const string IdentifierNotUnique = "Duplicate Identifier, '{0}' already exists in '{1}'.";

        /// <summary>
		/// The identifier violation message.
		/// </summary>
		public const string IdentifierViolationMessage = 
                                 "The identifier\n" +
                                 "- Needs to start with a letter." + "\n" +
                                 "- Cannot contain any special character other than underscore(_)." + "\n" +
                                 "- Length cannot exceed 32 characters.";

        /// <summary>
        /// String for 'unassigning Instances'
        /// </summary>
        public const string DeleteFacetAssignment = "unassigning facets";

        /// <summary>
        /// Facet Reassignment string
        /// </summary>
        public const string FacetReassignment = "reassigning facets";

        /// <summary>
        /// Facet Relink string
        /// </summary>
        public const string FacetRelink = "relinking facets";

        /// <summary>
        /// String for Container Not found
        /// </summary>
        public const string ContainerNotFound = "No container to delete.";

        /// <summary>
        /// The save string
        /// </summary>
        public const string Save = "Save";

        /// <summary>
        /// The close string
        /// </summary>
        public const string Close = "Close";

        /// <summary>
        /// String for close refinement window information
        /// </summary>
        public const string CloseRefinementInformation = "Close Project Refinement window";

        /// <summary>
        /// String for save refinement window information
        /// </summary>
        public const string SaveRefinementInformation = "Save Project Refinement window.";

        /// <summary>
        /// Reason for cannot relink - should be only in unlinked state
        /// </summary>
        public const string ReasonCannotRelink = "Facet state should be Unlink";

        /// <summary>
        /// Reason for cannot unlink - Should be in Generated/Inconsistent state
        /// </summary>
        public const string ReasonCannotUnlink = "Facet state should be Generated/Inconsistent";

        /// <summary>
        /// Reason for cannot reassign - should be only in unassigned state
        /// </summary>
        public const string ReasonCannotReassign = "Facet state should be Unassigned";

        /// <summary>
        /// Reason for cannot unassign
        /// </summary>
        public const string ReasonCannotUnassign = "Facet state should be Assigned";

        /// <summary>
        /// Message for not opening project.
        /// </summary>
        public const string CountMismatch = "Unable to open Project Explorer. \nExisting count of application instances exceeds the limit allowed by the license.\nPlease see details in the About dialog box.";

        /// <summary>
        /// Message for assigning facets.
        /// </summary>
        public const string FacetAssignment = "assigning facets";

        /// <summary>
        /// Message for facets which are assigned.
        /// </summary>
        public const string FacetAssignedMessage = "Facet {0} ({1} [{2}]) is assigned";

        /// <summary>
        /// Message for facets which are skipped.
        /// </summary>
        public const string FacetSkippedMessage = "Facet {0} ({1} [{2}]) is skipped - {3} [{4}] is locked for modification";

        /// <summary>
        /// Message for facets which are skipped cause it is already assigned.
        /// </summary>
        public const string FacetOldCandidateMessage = "Facet {0} ({1} [{2}]) is skipped because it is already assigned to {3}";

        /// <summary>
        /// in progress message in assignment.
        /// </summary>
        public const string AssignmentInProgress = "Facet Assignment is in progress ...";

        /// <summary>
        /// Message for facets which are unassigned.
        /// </summary>
        public const string FacetRemovalMessage = "ProjectFacet {0} [{1}] is unassigned";

        /// <summary>
        /// Message for facets which are relinked
        /// </summary>
        public const string FacetRelinkMessage = "ProjectFacet {0} [{1}] is relinked";

        /// <summary>
        /// Message for Reassigning Instances
        /// </summary>
        public const string FacetReassignMessage = "ProjectFacet {0} [{1}] is reassigned";

        /// <summary>
        /// Message for unlinking
        /// </summary>
        public const string FacetUnlinkMessage = "ProjectFacet {0} [{1}] is unlinked";

        /// <summary>
        /// Message for Movement of Instances
        /// </summary>
        public const string FacetMoveMessage = "ProjectFacet {0} is moved from {1} to {2}";

        /// <summary>
        /// Message that facets are generated for the given container identifier.
        /// </summary>
        public const string GenerateComplete = "{0} is generated";

        /// <summary>
        /// Message that facets are generated but project analysis detected errors.
        /// </summary>
        public const string GenerateWithAnalyzeErrors = "Project has analyze errors";

        /// <summary>
        /// Message for facets which are skipped cause the facet is already in modify state.
        /// </summary>
        public const string SkippedAlreadyModifying = "The facet {0} ([{1}]) is skipped - locked for modification";
        
        /// <summary>
        /// Message that record is skipped
        /// </summary>
        public const string SkippedRecord = "{0} is skipped - locked for modification";

        /// <summary>
        /// Message for facet which are skipped while creation.
        /// </summary>
        public const string ErrorCreatingFacet = "The facet {0} ([{1}]) is skipped - Error creating project facet. See application logs for more details.";
        
         /// <summary>
        /// Message when there is a mismatch in ProjectFacets while creating Instances
        /// </summary>
        public const string ErrorCreatingDetails = "Error creating project facet for {0} ([{1}]). ProjectFacets difference: {2} Existing: {3}";

        /// <summary>
        /// One of the project types.
        /// </summary>
        public const string ControlProject = "Control Project";

        /// <summary>
        /// One of the project types.
        /// </summary>
        public const string SupervisionProject = "Supervision Project";

        /// <summary>
        /// Message for facet movement 
        /// </summary>
        public const string FacetMovement = "Facet Movement";

        /// <summary>
        /// Message for unlinking facets
        /// </summary>
        public const string FacetUnlink = "unlinking facets";

        /// <summary>
        /// Message to indicate as a reason, instances cannot be exported
        /// </summary>
        public const string CannotExportProjectFacet = "{0} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.";

        /// <summary>
        /// Message fo export import validation to tell project facet already exist
        /// </summary>
        public const string ProjectFacetAlreadyExist = "Projectfacet {0} of template {1}-{2} already exist";

        /// <summary>
        /// Message to tell instance also does not exist, when template exist
        /// </summary>
        public const string InstanceDoesNotExist = "Instance {0} of template {1}-{2} does not exist";

        /// <summary>
        /// The project
        /// </summary>
        public const string Project = "Project";

        /// <summary>
        /// The exporting project
        /// </summary>
        public const string ExportingProject = "Obtaining project data to export";

        /// <summary>
        /// The importing project
        /// </summary>
        public const string ImportingProject = "Obtaining project data to import";

        /// <summary>
        /// The export import not allowed
        /// </summary>
        public const string ExportImportNotAllowed = "Multiple issues found, please check containers for more details";

        /// <summary>
        /// The import family mismatch error
        /// </summary>
        public const string ImportFamilyMismatchError = "A project with the same name but of a different controller family already exists";

        /// <summary>
        /// The message that moves instances to out of date
        /// </summary>
        public const string FacetMoveToOutOfDate = "facet {0} moved to out of date";

        /// <summary>
        /// Message for instances which are skipped.
        /// </summary>
        public const string InstanceSkippedMessage = "Instance {0} ([{1}]) is skipped - locked for modification";

        /// <summary>
        /// Message for instances which are fails to assign in Associated TagContainer
        /// </summary>
        public const string FailedToAssignFacets = "Instance {0} ([{1}]) is failed to assign in associated TagContainer in VJCproject";

        /// <summary>
        /// Assign warning message.
        /// </summary>
        public const string AssignWarningMessage = "Assignment is completed with warnings. Please refer to notification panel for more details.";

        /// <summary>
        /// The project facet lock
        /// </summary>
        public const string ProjectFacetLock = "by Project facet '{0}'";

        /// <summary>
        /// The project facet
        /// </summary>
        public const string ProjectFacet = "Project facet";

        /// <summary>
        /// The starting container generation
        /// </summary>
        public const string StartingContainerGeneration = "Starting container generation...";

        /// <summary>
        /// The starting container regeneration
        /// </summary>
        public const string StartingContainerRegeneration = "Starting container regeneration...";

        /// <summary>
        /// The starting project generation
        /// </summary>
        public const string StartingProjectGeneration = "Starting project generation...";

        /// <summary>
        /// The starting project regeneration
        /// </summary>
        public const string StartingProjectRegeneration = "Starting project regeneration...";

        /// <summary>
        /// The starting project export
        /// </summary>
        public const string StartingProjectExport = "Starting project export...";

        /// <summary>
        /// The starting project import
        /// </summary>
        public const string StartingProjectImport = "Starting project import...";

        /// <summary>
        /// The Data backup files.
        /// </summary>
        public const string DataFiles = "Data Backup Files";

        /// <summary>
        /// The invalid file message
        /// </summary>
        public const string InvalidFileMessage = "Unable to import the file because it was created with a different version of Process Expert.";

        /// <summary>
        /// Project Explorer
        /// </summary>
        public const string ProjectID = "ProjectExplorer";
        /// <summary>
        /// This message has no format placeholders, unlike most strings in this class, so it can be
        /// shown as is. Its wording is broader than InvalidFileMessage: it also covers files that
        /// are corrupted or invalid, not only files from another version.
        /// </summary>
        public const string MsgxImportxVersionConflictxOldVersion = "The selected file cannot be imported. It is either corrupted, invalid, or has been created with a different version of the software.";

        /// <summary>
        /// Multiple containers
        /// </summary>
        public const string MultipleContainers = "Multiple {0}s";

        /// <summary>
        /// Container
        /// </summary>
        public const string Container = "Container";

        /// <summary>
        /// Selected Container Rule
        /// </summary>
        public const string ContainerRule = "Container Rule";

        /// <summary>
        /// Container creation failed
        /// </summary>
        public const string ContainerPathConflict = "Container {0} will not be created and the assignment will be skipped because the selected path {1} is not correct";

        /// <summary>
        /// Container contains invalid facets
        /// </summary>
        public const string ContainersInvalidFacets = "One or more sections contain invalid facets";

        /// <summary>
        /// Container cannot be auto generated as it is locked
        /// </summary>
        public const string ContainerLockedFromAutoGen = "{0} cannot be generated as it is locked for modification";
        
        /// <summary>
        /// No containers for auto generation
        /// </summary>
        public const string NoContainersForAutoGen = "Generation is not required for containers";

        #region NLog strings

        /// <summary>
          /// The summary errors warnings and information.
          /// </summary>
        public const string SummaryErrorsWarningsAndInformation = "{0}: {1} Error(s) {2} Warning(s) {3} Information(s)";

          /// <summary>
          /// The warnings.
          /// </summary>
        public const string Warnings = "Warning(s):";

          /// <summary>
          /// The information's.
          /// </summary>
        public const string Informations = "Information(s):";

          /// <summary>
          /// The errors.
          /// </summary>
        public const string Errors = "Error(s):";

          /// <summary>
          /// Project Analyze Error(s).
          /// </summary>
          public const string ProjectAnalyzeError = "Project Analyze Error(s) :";

          /// <summary>
          /// Generation
          /// </summary>
          public const string Generation = "Generation";

          /// <summary>
          /// Analyze
          /// </summary>
          public const string Analyze = "Analyze";

        #region Generation Information

          /// <summary>
          /// The Generation does not completed information.
          /// </summary>
        public const string GenerationDidNotComplete = "Generation did not complete.";

          /// <summary>
          /// The Generation completed but project analysis has detected errors.
          /// </summary>
          public const string GenerationCompletedWithAnalyzeError = "Generation completed but project analysis detected errors";

          /// <summary>
          /// Generation completed with warnings
          /// </summary>
          public const string GenerationCompletedWithWarning = "Generation completed with notifications";

          /// <summary>
          /// Generation completed successfully
          /// </summary>
          public const string GenerationCompletedSuccessfully = "Generation completed successfully";

        #endregion

        #endregion

        /// <summary>
        /// The warning message that shows up when user tries to export a single project.
        /// </summary>
        public const string ExportSingleProjectWarning = " is protected and the password will be cleared in the exported file.";

        /// <summary>
        /// The warning message that shows up when user tries to export multiple projects.
        /// </summary>
        public const string ExportMultipleProjectWarning = "The selected {0} entities are password-protected and the password will be cleared in the exported file";

        #endregion
    }
}
