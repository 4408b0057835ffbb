using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// This class is the struct that has DataMembers which encloses all the OPCUA Informations for the variable Mapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Suppression is OK")]
    public struct MappingInformation
    {
        /// <summary>
        /// A DataMember which encloses the OPCUA Scanner.
        /// </summary>
        [DataMember]
        public long ClientIoScanner { get; set; }

        /// <summary>
        /// A DataMember which encloses the Server Variable Key.
        /// </summary>
        [DataMember]
        public long Mapping { get; set; }

        /// <summary>
        /// A DataMember which encloses the OPCUA Offset.
        /// </summary>
        [DataMember]
        public double Offset { get; set; }
    }

    /// <summary>
    /// This class holds the Client Notification for the Variable Mapping Information
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class VariableMappingNotification : NotificationItemBase
    {
        /// <summary>
        /// DataMember that holds the dictionary for the client code variable full path as key and OPCUA Information as values
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public System.Collections.Generic.Dictionary<string, MappingInformation> UpdatedVariables { get; set; }

        /// <summary>
        /// Gets or sets the executable key.
        /// </summary>
        [DataMember]
        public long SourceExecutableKey { get; set; }

        /// <summary>
        /// Gets or sets the Server Executable Key.
        /// </summary>
        [DataMember]
        public long ServerExecutableKey { get; set; }

        /// <summary>
        /// Gets or sets the source scanner block key.
        /// </summary>
        [DataMember]
        public long SourceScannerBlockKey { get; set; }
    }
}
