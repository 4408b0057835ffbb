using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
    /// <summary>
    /// Represents the various domains that can be imported.
    /// </summary>
	[DataContract]
	public enum DomainType
	{
        /// <summary>
        /// The domain is a template
        /// </summary>
        [EnumMember]
        Template,
        /// <summary>
        /// The domain is a content repository
        /// </summary>
        [EnumMember]
        ContentRepository,
        /// <summary>
        /// The domain is an instantiation
        /// </summary>
        [EnumMember]
        Instantiation,
        /// <summary>
        /// The domain is an application
        /// </summary>
        [EnumMember]
        Application,
        /// <summary>
        /// The domain is a topology
        /// </summary>
        [EnumMember]
        Topology,
        /// <summary>
        /// The domain is a project
        /// </summary>
        [EnumMember]
        Project,
        /// <summary>
        /// The domain is an executable
        /// </summary>
        [EnumMember]
        Executable,
        /// <summary>
        /// The domain is a system, better defined as an
        /// PE installation
        /// </summary>
        [EnumMember]
        System,
        // The domains the parts' migrations and protections name.
        [EnumMember]
        CtzFileMigration,
        [EnumMember]
        PlantSupervision,
        [EnumMember]
        Connections,
        [EnumMember]
        VjcProject,
        [EnumMember]
        Vjc,
        [EnumMember]
        Templatization,
        [EnumMember]
        ProjectMigration,
        [EnumMember]
        ProMan,
        [EnumMember]
        PeSystems,
        [EnumMember]
        ModelData,
        [EnumMember]
        CommonDomainImplementation,
        [EnumMember]
        ApplicationSchemata
	}

	/// <summary>
	/// Unlike the neighbouring types, this enum carries no data contract attributes.
	/// </summary>
	public enum SystemType
	{
        Global,
        System,
        // The systems the parts' migrations and protections name.
        Server,
        Hc80,
        Client,
        Studio,
        ControlExpert,
        eExpert,
        ZallanexCore,
        ScadaProject,
        Pes,
        Mgmt,
        Main,
        DomainServer,
        Data,
        Any
	}

    /// <summary>
    /// Members carry EnumMember, but the enum itself has no DataContract attribute.
    /// </summary>
    public enum DataAccessMode
    {
        [EnumMember]
        None,
        [EnumMember]
        ReadOnly,
        [EnumMember]
        ReadWrite,

        // The name some contracts use for None.
        NoDataAccess = None
    }

    /// <summary>
    /// Plain enum with no data contract attributes; the order of its members sets their numeric
    /// values, starting at zero for Error.
    /// </summary>
    public enum MessageType
    {
        Error,
        Warning,
        Info,
        // The plain message the systems' migration reports.
        Normal,
        Success,
        Information = Info
    }
}
