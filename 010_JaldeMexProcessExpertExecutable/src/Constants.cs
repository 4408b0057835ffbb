namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Used by Executable module for various operations.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Identifier Field.
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Description Field.
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Engine. 
        /// </summary>
        public const string Engine = "Engine";

        /// <summary>
        /// ExecutableDomain. 
        /// </summary>
        public const string ExecutableDomain = "ExecutionDomain";

        /// <summary>
        /// Generate And Build Identifier
        /// </summary>
        public const string BuildIdentifier = "Build";

        /// <summary>
        /// Hardware mapping.
        /// </summary>
        public const string AssignmentInterface = "AssignmentInterface";

        /// <summary>
        /// Hardware mapping.
        /// </summary>
        public const string ProjectFacet = "ProjectFacet";

        /// <summary>
        /// Service mapping.
        /// </summary>
        public const string PeService = "PeService";

        /// <summary>
        /// Hardware mapping.
        /// </summary>
        public const string MappingInterface = "MappingInterface";

        /// <summary>
        /// Server Device.
        /// </summary>
        public const string Device = "Device";

        /// <summary>
        /// ServiceHandler.
        /// </summary>
        public const string ServiceHandler = "ServiceHandler";

        /// <summary>
        /// ServiceMapping orchestration client side field.
        /// </summary>
        public const string Client = "Client";

        /// <summary>
        /// ServiceMapping orchestration server side field.
        /// </summary>
        public const string Server = "Server";

        /// <summary>
        /// SecondaryServer.
        /// </summary>
        public const string SecondaryServer = "SecondaryServer";

        /// <summary>
        /// ServiceMapping orchestration String.
        /// </summary>
        public const string Source = "Source";

        /// <summary>
        /// ServiceMapping Usage
        /// </summary>
        public const string ServiceMappingUsage = "Service Mapping";

        /// <summary>
        /// Mapping Usage.
        /// </summary>
        public const string MappingUsage = "mapping(s)";

        /// <summary>
        /// Project Deployment Transaction.
        /// </summary>
        public const string DeployProject = "Deploy Project";

        /// <summary>
        /// Start Deploy Project Notification.
        /// </summary>
        public const string StartDeployProject = "Starting deploy project...";

        /// <summary>
        /// Deploy in progress message.
        /// </summary>
        public const string DeployProjectInProgress = "In Progress...";

        /// <summary>
        /// HardwareMapping Usage
        /// </summary>
        public const string HardwareMappingUsage = "Hardware Mapping";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string BuiltState = "BuiltState";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ExecutionDomain = "ExecutionDomain";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string LastBuiltTime = "LastBuiltTime";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ServiceMappings = "ServiceMappings";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string CommunicationMappings = "CommunicationMappings";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string HardwareMappings = "HardwareMappings";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ContentIdentifier = "ContentIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string DeviceRootEntityIdentifier = "DeviceRootEntityIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string DeviceRootEntityType = "DeviceRootEntityType";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string DeviceIdentifier = "DeviceIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string MappingInterfaceFullPath = "MappingInterfaceFullPath";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ProjectFacetIdentifier = "ProjectFacetIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ProjectFacetTemplateIdentifier = "ProjectFacetTemplateIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ProjectFacetContainerIdentifier = "ProjectFacetContainerIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ProjectFacetParentProjectIdentifier = "ProjectFacetParentProjectIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string AssignmentInterfaceFullPath = "AssignmentInterfaceFullPath";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string EngineType = "EngineType";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string EngineIdentifier = "EngineIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ServiceHandlerIdentifier = "ServiceHandlerIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ServiceHandlers = "ServiceHandlers";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ServiceHandlerType = "ServiceHandlerType";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string ServiceHandlerParentIdentifier = "ServiceHandlerParentIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string PeServiceType = "PeServiceType";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string PeServiceIdentifier = "PeServiceIdentifier";

        /// <summary>
        /// Executable Properties.
        /// </summary>
        public const string PeServiceProjectIdentifier = "PeServiceProjectIdentifier";

        /// <summary>
        /// Deployment records of entities.
        /// </summary>
        public const string DeploymentRecords = "DeploymentRecords";

        /// <summary>
        /// Deployment records of entities.
        /// </summary>
        public const string DeploymentInfo = "DeploymentInfo";

        /// <summary>
        /// Deployment Incremental records of entities.
        /// </summary>
        public const string IncrementalDeploymentRecords = "IncrementalDeploymentRecords";

        /// <summary>
        /// Catalog File Name.
        /// </summary>
        public const string CatalogFile = "catalog.xml";

        /// <summary>
        /// Export string for validation.
        /// </summary>
        public const string Executables = "Executables";

        /// <summary>
        /// Built Participant Project text display.
        /// </summary>
        public const string BuiltParticipantProject = "Built Participant Project";

        /// <summary>
        /// ServerCommunicationMapping Usage
        /// </summary>
        public const string ServerCommunicationMapping = "ServerCommunicationMappings";

        /// <summary>
        /// PartnerExecutables Usage
        /// </summary>
        public const string PartnerExecutables = "PartnerExecutables";

        /// <summary>
        /// ExecutableFullPath Usage
        /// </summary>
        public const string ExecutableFullPath = "ExecutableFullPath";

	    /// <summary>
	    /// ExecutableNotSelected Usage
	    /// </summary>
	    public const string ExecutableNotSelected = " executable is either not selected or not present in the export file. This executable is required to create the communication mappings.";

		/// <summary>
		/// Represents the allowed length for the identifier
		/// </summary>
	    public const int IdentifierAllowedLength = 32;

		/// <summary>
		/// Identifier for previously deployment information captured to be deleted before container redeployment
		/// </summary>
	    public const string DeployChanges = "Deploy Changes";

		/// <summary>
		/// Represents the hardware instance name in CSV according to templatization
		/// </summary>
		public const string HWInstance = "HWInstance";

		/// <summary>
		/// Represents the hardware template name in CSV according to templatization
		/// </summary>
		public const string HWTemplate = "HWTemplate";

		/// <summary>
		/// Represents the Mapping interface name in CSV according to templatization
		/// </summary>
		public const string HWMappingIF = "HWMappingInterface";

		/// <summary>
		/// Represents the Mapping interface type in CSV according to templatization
		/// </summary>
		public const string HWMappingType = "HWInterfaceType";

		/// <summary>
		/// Represents the application instance name in CSV according to templatization
		/// </summary>
		public const string AppInstance = "AppInstance";

		/// <summary>
		/// Represents the application instance name in CSV according to templatization
		/// </summary>
		public const string ProjectFacetHeader = "AppFacet";

		/// <summary>
		/// Represents the application instatnce nametemplate name in CSV according to templatization
		/// </summary>
		public const string FacetType = "AppTemplate";


		/// <summary>
		/// Represents the hardware mapping interface name in CSV according to templatization
		/// </summary>
		public const string HWInterface = "AppMappingInterface";

		/// <summary>
		/// Represents the application interface type in CSV according to templatization
		/// </summary>
		public const string AppInterfaceType = "AppInterfaceType";

		/// <summary>
		/// Represents Hardware Mapping Invalid Column Header.
		/// </summary>
		public const string HWMappingInvalidColumnHeader = "Headerinvalid";

		/// <summary>
		/// Represents Hardware Mapping Incorrect Number Of Columns.
		/// </summary>
		public const string HWMappingIncorrectNoOfColumns = "incorrectnumberofcolumns";

		/// <summary>
		/// Represents Hardware Mapping Missing Commas.
		/// </summary>
		public const string HWMappingMissingCommas = "of missing comma separators";

		/// <summary>
		/// Represents Hardware Mapping Duplicate Columns.
		/// </summary>
		public const string Duplicatecolumns = "Duplicatecolumns";

	}
}
