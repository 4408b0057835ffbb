namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Genie information of a page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PageGenieInfo
    {
        /// <summary>
        /// Gets or sets PageName
        /// </summary>
        [DataMember]
        public string? PageName { get; set; }

        /// <summary>
        /// Gets or sets the genie information by animation number.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "For data contract")]
        public IDictionary<short, InstanceInfo>? GenieInfo { get; set; }
    }
}
