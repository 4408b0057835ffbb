using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Sends a server message and waits for the user to confirm or cancel the deployment.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ProceedDeployFeedback : FeedbackRequest
    {
        public ProceedDeployFeedback(object source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets the server message
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
