namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Vjc.Common;

    /// <summary>
    /// Animation update information of a page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PageAnUpdateInfo
    {
        /// <summary>
        /// Gets or sets PageName
        /// </summary>
        [DataMember]
        public string? PageName { get; set; }

        /// <summary>
        /// Gets the AnimationMap
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "For data contract")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "For data contract")]
        public IDictionary<InstanceReference, List<short>>? AnMap { get; set; }
    }
}
