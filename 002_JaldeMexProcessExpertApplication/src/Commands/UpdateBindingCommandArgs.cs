#pragma warning disable 1591

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Represents command argument for update binding.
    /// 
    /// Internal use only
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class UpdateBindingCommandArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Gets or sets the interface links keys.
        /// </summary>
        /// <value>
        /// The interface links keys.
        /// </value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public List<long> InterfaceLinkKeys { get; set; }

        /// <summary>
        /// Gets or sets the BindingType.
        /// </summary>
        /// <value>
        /// The BindingType.
        /// </value>
        [DataMember]
        public BindingType BindingType { get; set; }
    }
}
