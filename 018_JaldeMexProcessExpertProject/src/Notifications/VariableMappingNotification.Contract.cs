using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Represents the data to notify changes. 
    /// </summary>
    [DataContract(Name = "MappingInformation", Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public struct MappingInformation
    {
        /// <summary>
        /// Gets or sets client io scanner
        /// </summary>
        [DataMember(Name = "ClientIoScanner")]
        public long ClientIoScanner
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets mapping
        /// </summary>
        [DataMember(Name = "Mapping")]
        public long Mapping
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the offset
        /// </summary>
        [DataMember(Name = "Offset")]
        public double Offset
        {
            // Offset is a double, so exact equality checks on it can fail after arithmetic.
            get;
            set;
        }
    }

    /// <summary>
    /// Provides notification capabilities for variable mapping change
    /// </summary>
    [DataContract(Name = "VariableMappingNotification", Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class VariableMappingNotification : NotificationItemBase
    {
        /// <summary>
        /// Keyed by variable name. Dictionary keys must be unique and non-null, and the dictionary
        /// itself may arrive null.
        /// </summary>
        Dictionary<string, MappingInformation> _updatedvariables;
        long _sourceexecutablekey;
        long _serverexecutablekey;
        /// <summary>
        /// These keys identify the source and server executables and the source scanner block that
        /// the mapping change refers to.
        /// </summary>
        long _sourcescannerblockkey;

        #region Properties
        /// <summary>
        /// Gets or sets updated variables and mapping information.
        /// </summary>
        [DataMember(Name = "UpdatedVariables")]
        public Dictionary<string, MappingInformation> UpdatedVariables
        {
            get { return _updatedvariables; }
            set { _updatedvariables = value; }
        }

        /// <summary>
        /// Gets or sets source executable key /// </summary>
        [DataMember(Name = "SourceExecutableKey")]
        public long SourceExecutableKey
        {
            get { return _sourceexecutablekey; }
            set { _sourceexecutablekey = value; }
        }

        /// <summary>
        /// Gets or sets server executablekey.
        /// </summary>
        [DataMember(Name = "ServerExecutableKey")]
        public long ServerExecutableKey
        {
            get { return _serverexecutablekey; }
            set { _serverexecutablekey = value; }
        }

        /// <summary>
        /// Gets or sets source scannerblockkey.
        /// </summary>
        [DataMember(Name = "SourceScannerBlockKey")]
        public long SourceScannerBlockKey
        {
            get { return _sourcescannerblockkey; }
            set { _sourcescannerblockkey = value; }
        }
        #endregion
    }
}
