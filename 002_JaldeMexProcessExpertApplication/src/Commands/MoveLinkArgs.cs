#region using declarations
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation;
#pragma warning restore 1591

#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Command Argument Class for moving of link
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class MoveLinkArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Gets or sets the destination instance.
        /// </summary>
        /// <value>
        /// The destination instance.
        /// </value>
        [DataMember]
        public Instance DestinationInstance { get; set; }

        /// <summary>
        /// Gets or sets the destination interface.
        /// </summary>
        /// <value>
        /// The destination interface.
        /// </value>
        [DataMember]
        public InstanceInterface DestinationInterface { get; set; }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>
        /// The link.
        /// </value>
        [DataMember]
        public InterfaceLink Link { get; set; }
    }
}
