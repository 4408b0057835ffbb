namespace JaldeMex.ProcessExpert.SystemsWorkArea
{
    /// <summary>
    /// Constants class that contains all application constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The constant SystemsExplorerContext Context menu type not available in constants file
        /// </summary>
        public const string SystemsExplorerContext = "SystemsExplorer";

        #region Explorer Constants
        /// <summary>
        /// Identifier
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Description
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// The constant FullPath
        /// </summary>
        public const string FullPath = "FullPath";

        /// <summary>
        /// Catalog Ok
        /// </summary>
        public const string CatalogOk = "OK";

        /// <summary>
        /// Product Name Introduced Version for existing Global Templates made from streamline
        /// </summary>
        public const string ProductNameIntroducedVersion = "4.7.0";

        /// <summary>
        /// Constant for Max Directory Length of file explorer
        /// </summary>
        public const int MaxDirectoryLength = 248;

        /// <summary>
        /// The constant workspace editor icon
        /// </summary>
        public const string WorkspaceEditorIcon = "WorkspaceEditorIcon";

        #endregion

        #region Image Constants

        /// <summary>
        /// The constant Folder
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// The constant application icon key
        /// </summary>
        public const string ApplicationIconKey = "Application";

        /// <summary>
        /// The constant instance icon key
        /// </summary>
        public const string InstanceIconKey = "TwsCompositeAppDesign";
        #endregion

        #region Constants for System Settings
        /// <summary>
        /// The constant DefaultLogoClientPath
        /// </summary>
        public const string DefaultLogoClientPath = "Resources\\ZallanexLogo.jpg";

        /// <summary>
        /// The constant landscape
        /// </summary>
        public const string Landscape = "Landscape";

        /// <summary>
        /// The constant portrait
        /// </summary>
        public const string Portrait = "Portrait";

        /// <summary>
        /// The constant pdf
        /// </summary>
        public const string Pdf = "pdf";

        /// <summary>
        /// The constant doc
        /// </summary>
        public const string Doc = "doc";

        /// <summary>
        /// The constant A3
        /// </summary>
        public const string A3 = "A3";

        /// <summary>
        /// The constant A4
        /// </summary>
        public const string A4 = "A4";
        #endregion Constants for System Settings

        #region system settings constants

        /// <summary>
        /// The constant CustomerName custom report text
        /// </summary>
        public const string CustomerName = "CustomerName";

        /// <summary>
        /// The constant SiteName report settings option
        /// </summary>
        public const string SiteName = "SiteName";

        /// <summary>
        /// The constant ReportDescription report settings option
        /// </summary>
        public const string ReportDescription = "ReportDescription";

        /// <summary>
        /// The constant ReportHeader report settings option
        /// </summary>
        public const string ReportHeader = "ReportHeader";

        /// <summary>
        /// The constant ReportFooter report settings option
        /// </summary>
        public const string ReportFooter = "ReportFooter";

        /// <summary>
        /// The constant LogoClientPath system settings option
        /// </summary>
        public const string LogoClientPath = "LogoClientPath";

        /// <summary>
        /// The constant ReportPath system settings option
        /// </summary>
        public const string ReportPath = "ReportPath";

        /// <summary>
        /// The constant ReportAuthor system settings option
        /// </summary>
        public const string ReportAuthor = "ReportAuthor";

        /// <summary>
        /// The constant ControlProject
        /// </summary>
        public const string ControlProject = "ControlProject";

        /// <summary>
        /// The constant SupervisionProject
        /// </summary>
        public const string SupervisionProject = "SupervisionProject";
        #endregion system settings constants

        #region ApplicationName

        /// <summary>
        /// The constant Equipment IconName Value
        /// </summary>
        public const string EquipmentIconName = "TwsEquipment";

        /// <summary>
        /// The constant string for Logical Ethernet Network node type
        /// </summary>
        public const string LogicalEthernetNetworkType = "Ethernet Network";

        /// <summary>
        /// The constant Network Design IconName Value
        /// </summary>
        public const string NetworkDesignIconName = "TwsNetworkDesign";

        /// <summary>
        /// The constant stationNode IconName Value
        /// </summary>
        public const string StationNodeIconName = "TwsStationNode";

        /// <summary>
        /// The constant CompositeAppDesign IconName Value
        /// </summary>
        public const string CompositeAppDesign = "TwsCompositeAppDesign";

        /// <summary>
        /// The constant StationNode string
        /// </summary>
        public const string StationNodeString = "Station Node";
        #endregion

        #region ModbusTCP Comparision text

        /// <summary>
        /// The constant ModbusTcp
        /// </summary>
        public const string ModbusTcp = "Modbus TCP Device-IO";

        #endregion

        #region ApplicationName

        /// <summary>
        /// The constant FolderIcon IconName Value
        /// </summary>
        public const string FolderIconKey = "TwsFolder";

        /// <summary>
        /// The constant Root string
        /// </summary>
        public const string Root = "Root";

        /// <summary>
        /// The constant Global Templates string
        /// </summary>
        public const string GlobalTemplates = "Global Templates";

        #endregion

        #region Report

        /// <summary>
        /// The constant Context generate report
        /// </summary>
        public const string GenerateReport = "Generate Report";

        /// <summary>
        /// The constant report title
        /// </summary>
        public const string Title = "EcoStruxure Process Expert Report";

        /// <summary>
        /// The constant UnityReports
        /// </summary>
        public const string UnityReports = "UnityReports";

        /// <summary>
        /// The constant CitectPageReports
        /// </summary>
        public const string CitectPageReports = "CitectPageReports";

        /// <summary>
        /// The constant CitectTagReports
        /// </summary>
        public const string CitectTagReports = "CitectTagReports";

        /// <summary>
        /// The constant AdvantysReports
        /// </summary>
        public const string AdvantysReports = "AdvantysReports";

        /// <summary>
        /// The constant ControllerReports
        /// </summary>
        public const string ControllerReports = "ControllerReports";

        /// <summary>
        /// Report Image Icon key
        /// </summary>
        public const string ReportIconKey = "IxRpxRtsxDocument";

        /// <summary>
        /// Constant message to display when Report generation is successful
        /// </summary>
        public const string ReportGenerationSuccessful = "Report generated successfully.";

        /// <summary>
        /// Constant message to display when Report generation is aborted
        /// </summary>
        public const string ReportGenerationAborted = "Report generation aborted.";

        /// <summary>
        /// Constant message to display when Report generation fails.
        /// </summary>
        public const string ReportGenerationFailed = "Report generation failed.";

        /// <summary>
        /// The constant report title text.
        /// </summary>
        public const string ReportTitle = "ECOSTRUXURE PROCESS EXPERT REPORT";

        /// <summary>
        /// The constant Report Description Message 
        /// </summary>
        public const string ReportDescriptionMsg = "Report Description :";

        /// <summary>
        /// The constant AuthorName
        /// </summary>
        public const string AuthorName = "Author name: ";

        /// <summary>
        /// The constant ReportGenerationDate
        /// </summary>
        public const string ReportGenerationDate = "Report generation date: ";

        /// <summary>
        /// The constant xps
        /// </summary>
        public const string Xps = "xps";

        /// <summary>
        /// The constant Resources
        /// </summary> 
        public const string Resources = "Resources";
        /// <summary>
        /// The constant ZallanexLogo
        /// </summary>
        public const string ZallanexLogo = "ZallanexLogo.jpg";

        /// <summary>
        /// The constant CoverPage
        /// </summary>
        public const string CoverPage = "CoverPage.pdf";     

        /// <summary>
        /// The constant to store selected Date Format for the application
        /// </summary>
        public const string DateFormat = "dd-MMM-yyyy HH:mm:ss tt";
        #endregion Report
    }
}
