using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Systems.Enums
{
    /// <summary>
    /// Collection of system setting types
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Enums")]
    public enum SystemSettingsType
    {
        /// <summary>
        /// Document Viewer settings type
        /// </summary>
        [EnumMember]
        DocumentViewer,

        /// <summary>
        /// Path settings type
        /// </summary>
        [EnumMember]
        FilesPathSettings,

        /// <summary>
        /// Both DocumentViewer and FilesPathSettings type
        /// </summary>
        [EnumMember]
        All,

        // The names the settings commands and dialog also use (not in the contract: they serialize as the members above).
        BookMarkPageSettings = DocumentViewer,
        DocumentViewerSettings = DocumentViewer,
        PathSettings = FilesPathSettings,
        AllSettings = All
    }
}
