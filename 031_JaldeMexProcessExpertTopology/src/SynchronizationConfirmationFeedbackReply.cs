using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Reply to SynchronizationConfirmationFeedback; IsStopStandbyEngine carries the user's choice.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class SynchronizationConfirmationFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets the is stop Standby Engine.
        /// </summary>
        [DataMember]
        public bool IsStopStandbyEngine { get; set; }
    }
}
