#region Using Declarations

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// This class represents the <see cref="System.Runtime.Serialization.DataContractAttribute"/> for doing instantiation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class InstanceCreationArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Gets or sets the instance creation parameters.
        /// </summary>
        /// <value>The instance creation parameters.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<CreateInstanceItem> InstanceCreationItem { get; set; }
    }
}
