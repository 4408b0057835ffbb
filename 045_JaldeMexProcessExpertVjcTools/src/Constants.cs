using System;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Constants class for the VJC.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Error when attempting to create a project at a location where one already exists.
        /// </summary>
        public const string ErrorCreateProjectWhenOneAlreadyOneExist = "Cannot create a project at a location where one already exists.";
        
        /// <summary>
        /// Clearing project not created
        /// </summary>
        public const string ErrorClearingProjectNotCreated = "Cannot clear a project that has not been created.";

        /// <summary>
        /// Supervision project must be in Directory form.
        /// </summary>
        public const string ProjectInDirectoryForm = "Supervision project must be in Directory form.";

        /// <summary>
        /// Supervision project must be in Ctz form.
        /// </summary>
        public const string ProjectInCtzForm = "Supervision project must be in Ctz form.";

        /// <summary>
        /// Attempt to recursive delete message format.
        /// </summary>
        public const string AttemptToRecursiveDelete = "[PRJ] Attempting to recursive delete: '{0}' Elapsed: {1}ms";

        /// <summary>
        /// Project must be created.
        /// </summary>
        public const string ProjectMustCreated = "Project must be created";

        /// <summary>
        /// Reset can only be called on an installed Vjc session.
        /// </summary>
        public const string ResetInstalledVjcSession = "Reset can only be called on an installed Vjc session.";

        /// <summary>
        /// Format message for attempting to open file while in use format.
        /// </summary>
        public const string AttemptingToOpenWhenInUse = "[PRJ] Attempting to open '{0}' while in use. Elapsed: {1}ms";

        /// <summary>
        /// Attempt to use master.dbf Message.
        /// </summary>
        public const string AttemptToUseMasterDbf = "[DBF] Attempting to use master DBF: '{0}' Elapsed: {1}ms";

        /// <summary>
        /// Socoid column name.
        /// </summary>
        public const string SocoIdColumnName = "SOCOID";

        /// <summary>
        /// Name of the metadata property indicating whether a page is related to a PSX template.
        /// </summary>
        public const String PsxTemplate = "_PSX_Template_";

        /// <summary>
        /// Name of the metadata property indicating whether a page is related to a PSX instance.
        /// </summary>
        public const String PsxInstanceId = "_PSX_InstID_";

        /// <summary>
        /// Name of the page.zip file, which defines template and instance pages.
        /// </summary>
        public const String PageZip = "Page.zip";

        /// <summary>
        /// Name of the pageSA.zip file, which defines application-level pages.
        /// </summary>
        public const String PageSAZip = "PageSA.zip";

        /// <summary>
        /// Name of the metadata property indicating an equipment page.
        /// </summary>
        public const String PsxEquipment = "_PSX_Equipment_";

        /// <summary>
        /// Name of the metadata property indicating the genie instance (if the page is genie-based).
        /// </summary>
        public const String PsxGenieReference = "_PSX_GenieRef_";

        /// <summary>
        /// The brand that the Genies are using.
        /// </summary>
        public const String Brand = "Supervision";

        /// <summary>
        /// Message of invalid directory entry in master.dbf
        /// </summary>
        public const string InvalidDirectoryEntryMessage = "Removing project - '{0}' in master.dbf. Invalid project directory - '{1}'";

        /// <summary>
        /// Message of empty directory entry in master.dbf
        /// </summary>
        public const string EmptyDirectoryEntryMessage = "Removing project - '{0}' in master.dbf. Project directory not found";
    }
}
