#region using declarations
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation;
#pragma warning restore 1591
#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Command Argument Class for Creating the  Link
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateLinkArgs : CommandTriggerArgs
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
        /// Gets or sets the source instance.
        /// </summary>
        /// <value>
        /// The source instance.
        /// </value>
        [DataMember]
        public Instance SourceInstance { get; set; }

        /// <summary>
        /// Gets or sets the source interface.
        /// </summary>
        /// <value>
        /// The source interface.
        /// </value>
        [DataMember]
        public InstanceInterface SourceInterface { get; set; }
    }
}
