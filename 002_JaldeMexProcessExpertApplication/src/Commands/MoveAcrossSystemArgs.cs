#region Using DirectIves
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation;
#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// represents the command arguments class for moving items across systems
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class MoveAcrossSystemArgs : CommandTriggerArgs
    {
        /// <summary>
        /// moved items details
        /// </summary>
        /// <value>
        /// The moved items.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="member required in client")]
        public List<CopyPasteDataItem> MovedItems { get; set; }

        /// <summary>
        /// The target folder
        /// </summary>
        [DataMember]
        public ApplicationFolder Target { get; set; }
    }
}
