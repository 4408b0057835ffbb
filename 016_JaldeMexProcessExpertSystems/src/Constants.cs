/*
 * Holds the fixed strings and numbers the system code shares: setting and domain names,
 * document-viewer command templates, report page sizes, margins and watermark font, report
 * progress and failure messages with format slots, and context names for locking editors. Every
 * member is a compile-time const, so its value is substituted into each use when the code is
 * built.
 */
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Constants for Peer Systems
    /// </summary>
    internal static class Constants
    {
        public const string Folder = "Folder";
        public const string System = "System";
        public const string Db = "db";
        /// <summary>
        /// Holds two package names separated by ';', so code reading it gets the entries by
        /// splitting on that character.
        /// </summary>
        public const string Packages = "JaldeMex;System";
        public const string Globals = "G*";

        /// <summary>
        /// The {0} slot sits right before "system", so the argument carries its own trailing space:
        /// formatting with "offline " gives " Restore of the offline system is aborted. ", and with
        /// "" gives "...of the system is aborted."; the leading and trailing spaces are part of the
        /// text.
        /// </summary>
        public const string AbortMessage = " Restore of the {0}system is aborted. ";

        public const string FileType = "File Type";

        public const string BookmarkCommand = "Bookmark Command";

        public const string PageCommand = "Page Command";

        public const string SystemSettings = "System Settings";

        public const string DocumentViewers = "Document Viewers";

        public const string GeneratedFilesPath = "Path";

        public const string AspFiles = "AVEVA System Platform";

        public const string ChmFileType = "chm";

        /// <summary>
        /// &lt;Path&gt; and &lt;Param&gt; are literal tokens, not string.Format slots, so they are
        /// filled by text replacement: with Path help.chm and Param topic.htm the command becomes
        /// HH.EXE ms-its:help.chm::topic.htm.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "OK")]
        public const string ChmBookmarkCommand = "HH.EXE ms-its:<Path>::<Param>";

        public const string PdfFileType = "pdf";

        /// <summary>
        /// The path is wrapped in escaped quotes so a path with spaces stays one argument, while
        /// &lt;Param&gt; follows page= unquoted, e.g. page=12.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "OK")]
        public const string PdfPageCommand = "AcroRd32.exe /A page=<Param> \"<Path>\"";

        public const string PathNotExists = "The folder is either not reachable from the system server or it does not have the rights to write to the folder.";

        public const string Report = "Report";

        public const string GeneratingReport = "Generate Report";

        public const string Landscape = "Landscape";
        public const string Portrait = "Portrait";

        public const string A3 = "A3";
        public const string A4 = "A4";

        /// <summary>
        /// Left and right margins are zero, so only the top (95) and bottom (65) reserve space, in
        /// the units of the page-setup code that reads them.
        /// </summary>
        public const float MarginLeft = 0.0f;
        public const float MarginRight = 0.0f;
        public const float MarginTop = 95.0f;
        public const float MarginBottom = 65.0f;

        public const string ApplicationDomain = "Application Domain";
        public const string ProjectDomain = "Project Domain";
        public const string GlobalTemplatesDomain = "Global Templates Domain";
        public const string TopologyDomain = "Topology Domain";

        public const string Title = "EcoStruxure Process Expert Report";

        public const string ReportGenerationStarted = "Report generation started";
        public const string ReportGenerationCompleted = "Report generation completed";

        /// <summary>
        /// Has two slots, {0} the system and {1} the failure detail, so string.Format with only one
        /// argument throws FormatException; an extra argument passed to the one-slot messages below
        /// is ignored.
        /// </summary>
        public const string ReportGenerationFailedForSystem = "Report generation failed for system {0}: {1}";
        public const string ReportGenerationFailed = "Report generation failed for system {0}";
        public const string ReportGenerationAborted = "Report generation aborted for system {0}";

        /// <summary>
        /// Same words as Title but in upper case, so the two only match under a case-insensitive
        /// comparison.
        /// </summary>
        public const string ReportTitle = "ECOSTRUXURE PROCESS EXPERT REPORT";
        public const string ReportDescription = "Report Description: ";
        public const string AuthorName = "Author name";
        public const string CreationDate = "Report generation date";

        // Context to be used to locks and unlocks the global templates explorer
        public const string TemplateExplorerContext = "TemplateExplorer";

        //Context for the global template editor
        public const string CompositeEditorContext = "CompositeEditorViewModel";
        public const string FacetEditorContext = "FacetEditorViewModel";
        public const string InterfaceEditorContext = "InterfaceEditorViewModel";

        // Context to be used to capture the current session information
        public const string InternalSessionUserName = "InternalSession";

        /// <summary>
        /// Same value as PdfFileType, so either name yields the same extension text.
        /// </summary>
        public const string Pdf = "pdf";
        /// <summary>
        /// The cast makes this 80f, the same as writing the float literal.
        /// </summary>
        public const float WatermarkFontSize = (float)80;
        public const string TimesNewRoman = "Times New Roman";
    }
}
