namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Repository.VmCommands;

    /// <summary>
    /// Result holding the genie information of pages.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PageGenieResult : AccessContentResult
    {
        /// <summary>
        /// Gets or sets <see cref="System.Collections.Generic.IList{PageGenieInfo}" />
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "For data contract")]
        public IList<PageGenieInfo>? PageGenieInfo { get; set; }
    }
}
