using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Carries a server message for the user to confirm before synchronization.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class SynchronizationConfirmationFeedback : FeedbackRequest
    {
        /// <summary>
        /// Gets or sets the server message
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
