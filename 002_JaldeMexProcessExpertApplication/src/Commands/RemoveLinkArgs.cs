#region using declarations
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
#pragma warning restore 1591
#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Command Argument Class for Removing the  Link
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class RemoveLinkArgs : CommandTriggerArgs
    {

        /// <summary>
        /// Gets or sets the Ids of the link between instance interfaces.
        /// </summary>
        /// <value>
        /// The link key.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public List<long> LinkKeys { get; set; }
       
    }
}
