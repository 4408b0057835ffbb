namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Describes the records of a database table that were updated or deleted.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ModifiedDbfContentInformation
    {
        /// <summary>
        /// Gets or sets Table Name
        /// </summary>
        [DataMember]
        public string? TableName { get; set; }
        /// <summary>
        /// Gets or sets TableKey
        /// </summary>
        [DataMember]
        public string? TableKey { get; set; }

        /// <summary>
        /// Gets or sets Updated recorled collection
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")] // it's on purpose that the Collection Property is not ReadOnly
        public List<Dictionary<string,string>>? UpdateRecords { get; set; }

        /// <summary>
        /// Gets or sets list of keys representing records that where deleted
        /// </summary>
        [DataMember]
        public List<string>? DeleteRecords { get; set; }
    }
}
