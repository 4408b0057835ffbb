namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Project contextual Help Constants
    /// </summary>
    public static class ProjectContextualHelpConstants
    {
        /// <summary>
        /// Supervision Project
        /// </summary>
        public const string Project = "PE.SupervisionEntity";

        /// <summary>
        /// Supervision Project Properties
        /// </summary>
        public const string ProjectProperties = "PE.SupervisionEntityProperties";

        /// <summary>
        /// Pages Folder
        /// </summary>
        public const string PagesFolderEntity = "PE.PagesfolderEntity";

        /// <summary>
        /// Edit Page Editor
        /// </summary>
        public const string EditPageVmEditor = "PE.EditPageVMEditor";

        /// <summary>
        /// Cluster entity
        /// </summary>
        public const string ClusterEntity = "PE.ClusterEntity";

        /// <summary>
        /// Cluster Property
        /// </summary>
        public const string ClusterProperty = "PE.ClusterProperty";

        /// <summary>
        /// Tags container
        /// </summary>
        public const string TagsFolder = "PE.Tagsfolder";

        /// <summary>
        /// Tag container
        /// </summary>
        public const string TagContainer = "PE.TagContainer";

        /// <summary>
        /// Tag container Properties
        /// </summary>
        public const string TagContainerProperty = "PE.TagContainerProperties";

        /// <summary>
        /// Service Enitity
        /// </summary>
        public const string ServiceEntity = "PE.ServiceEntity";

        /// <summary>
        /// IO Server Entity
        /// </summary>
        public const string IoServerEntity = "PE.IOServerEntity";

        /// <summary>
        /// IO Server Properties
        /// </summary>
        public const string IoServerProperties = "PE.IOEntityProperties";

        /// <summary>
        /// IO Devices Entity
        /// </summary>
        public const string IoDevicesEntity = "PE.IoDevices";

        /// <summary>
        /// IO Devices Properties
        /// </summary>
        public const string IoDeviceProperties = "PE.IoDevicesProperties";
        
        /// <summary>
        /// Alarm Server
        /// </summary>
        public const string AlarmServerEntity = "PE.AlarmServerEntity";

        /// <summary>
        /// Report Server
        /// </summary>
        public const string ReportSeverEntity = "PE.ReportingServerEntity";

        /// <summary>
        /// Trend Server
        /// </summary>
        public const string TrendServerEntity = "PE.TrendServerEntity";

        /// <summary>
        /// Board Entity
        /// </summary>
        public const string BoardEntity = "PE.Board";

        /// <summary>
        /// Board property contextual Help
        /// </summary>
        public const string BoardProperties = "PE.BoardProperty";

        /// <summary>
        /// Port Entity
        /// </summary>
        public const string PortEntity = "PE.Port";
        
        /// <summary>
        /// Port property contextual Help
        /// </summary>
        public const string PortProperties = "PE.PortProperty";

        /// <summary>
        /// Executable Entity
        /// </summary>
        public const string ExecutableEntity = "PE.ExecutableEntityOfSepervision";

        /// <summary>
        /// Page Property
        /// </summary>
        public const string PageProperty = "PE.PageProperty";

        /// <summary>
        /// OPen Client Event
        /// </summary>
        public const string ClientEvents = "PE.ClientEvent";

        /// <summary>
        /// Open Server Event
        /// </summary>
        public const string ServerEvents = "PE.ServerEvent";
    }
}
