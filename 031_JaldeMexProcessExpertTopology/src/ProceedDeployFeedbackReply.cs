using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Reply to ProceedDeployFeedback; UserResponse carries the user's decision.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ProceedDeployFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        [DataMember]
        public bool UserResponse { get; set; }
    }
}
