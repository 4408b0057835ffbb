namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// VjcConstants
    /// </summary>
    public static class VjcConstants
    {
        /// <summary>
        /// Pages folder in project tree.
        /// </summary>
        public const string VjcPagesKey = "Vjc_Pages";

        /// <summary>
        /// Containers folder in project tree.
        /// </summary>
        public const string VjcContainersKey = "Vjc_Containers";

        /// <summary>
        /// File filter for backup file selection.
        /// </summary>
        public const string FilterOfFilesSelection = "Supervision Backup Files - CTZ|*.ctz|Zip Files|*.zip";

        /// <summary>
        /// Cluster folder in project tree
        /// </summary>
        public const string VjcClusterKey = "Vjc_Cluster";

        /// <summary>
        /// Sky blue color brush for folders.   
        /// </summary>
        public const string VjcBrushKeyCyan = "BR_SE_Sky_Blue";

        /// <summary>
        /// Tags folder in project tree
        /// </summary>
        public const string VjcTagsKey = "Vjc_Tags";

        /// <summary>
        /// Services folder in project tree.
        /// </summary>
        public const string VjcServicesKey = "Vjc_Services";

        /// <summary>
        /// Reporting server folder in project tree
        /// </summary>
        public const string VjcReportKey = "Vjc_Report";

        /// <summary>
        /// Alarm server folder in project tree
        /// </summary>
        public const string VjcAlarmKey = "Vjc_Alarm";

        /// <summary>
        /// Communications folder in project tree
        /// </summary>
        public const string VjcCommunicationsKey = "Vjc_Comunications";

        /// <summary>
        /// Board folder in project tree
        /// </summary>
        public const string VjcCommunicationBoardKey = "Vjc_CommunicationBoard";

        /// <summary>
        /// Container in project tree
        /// </summary>
        public const string VjcContainerKey = "Vjc_Container";

        /// <summary>
        /// Port folder in project tree
        /// </summary>
        public const string VjcPortKey = "Vjc_Port";

        /// <summary>
        /// Trend server folder in project tree
        /// </summary>
        public const string VjcTrendKey = "Vjc_Trend";

        /// <summary>
        /// IO server folder in project tree
        /// </summary>
        public const string VjcIoServerKey = "Vjc_IOServer";

        /// <summary>
        /// IO device folder in project tree.
        /// </summary>
        public const string VjcIoDeviceKey = "Vjc_IODevice";

        /// <summary>
        /// Honeysuckle orange color brush for folders. 
        /// </summary>
        public const string VjcBrushKey = "BR_SE_Honeysuckle_orange";

        /// <summary>
        /// Executables folder in project tree.
        /// </summary>
        public const string ExecutablesKey = "Executables";

        /// <summary>
        /// Board folder in project tree
        /// </summary>
        public const string BoardsKey = "Communications";

        /// <summary>
        /// IO device folder in project tree.
        /// </summary>
        public const string IoDevicesKey = "IODevices";

        /// <summary>
        /// Services folder in project tree.
        /// </summary>
        public const string ServicesKey = "Services";

        /// <summary>
        /// Pages folder in project tree.
        /// </summary>
        public const string PagesKey = "Pages";

        /// <summary>
        /// Containers folder in project tree.
        /// </summary>
        public const string ContainersKey = "Containers";

        /// <summary>
        /// Tags folder in project tree.
        /// </summary>
        public const string TagsKey = "Tags";

        /// <summary>
        /// Open Client Event folder in project tree.
        /// </summary>
        public const string ClientEventKey = "ClientEvents";

        /// <summary>
        /// Open Server Event folder in project tree.
        /// </summary>
        public const string ServerEventKey = "ServerEvents";

        /// <summary>
        /// DataTemplateSupervisionProjectProperties
        /// </summary>
        public const string DataTemplateSupervisionProjectProperties = "DataTemplateSupervisionProjectProperties";

        /// <summary>
        /// DataTemplateTagProperties
        /// </summary>
        public const string DataTemplateTagProperties = "DataTemplateTagProperties";

        /// <summary>
        /// DataTemplatePageProperties
        /// </summary>
        public const string DataTemplatePageProperties = "DataTemplatePageProperties";

        /// <summary>
        /// Container brush
        /// </summary>
        public const string VjcBackgroundBrushKeyContainer = "ContainerGray";

        /// <summary>
        /// folder brush
        /// </summary>
        public const string VjcBackgroundBrushKeyFolder = "FolderSpecial";
        
        /// <summary>
        /// Supervision Advanced Settings Editor
        /// </summary>
        public const string SupervisionAdvancedSettingsEditor = "SupervisionAdvancedSettingsEditor";
        
        /// <summary>
        /// Services tag value.
        /// </summary>
        public const string Services = "Services";

        /// <summary>
        /// Page instance browser context parameter
        /// </summary>
        public const string PageInstanceBrowserContext = "PageInstanceBrowser";

        /// <summary>
        /// Ports tag value.
        /// </summary>
        public const string VjcPorts = "Ports";

        /// <summary>
        /// OFS/OPC
        /// </summary>
        public const string OfsOpcProtocol = "OFSOPC";

        /// <summary>
        /// OPC UA
        /// </summary>
        public const string OpcUAProtocol = "OPCUA";

        /// <summary>
        /// OPC UA Embedded
        /// </summary>
        public const string OpcUaEmbeededProtocol = "OPCUA Embedded";

        /// <summary>
        /// Operation cancelled
        /// </summary>
        public const string OperationCancelled = "OperationCancelled";

        /// <summary>
        /// Create action
        /// </summary>
        public const string CreateAction = "Create";

        /// <summary>
        /// Skip action
        /// </summary>
        public const string SkipAction = "Skip";
    }
}
