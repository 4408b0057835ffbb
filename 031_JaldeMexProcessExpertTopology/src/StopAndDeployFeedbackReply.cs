namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Defines the Feedback reply to stop and deploy Feedback request
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class StopAndDeployFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets a value indicating whether to start the engine after deployment
        /// </summary>
        [DataMember]
        public bool StartEngineAfterDeployment { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the action for which stop and deploy feedback is raised.
        /// </summary>
        [DataMember]
        public StopAndDeployFeedbackUserActionEnumerator StopAndDeployFeedbackUserActionEnum { get; set; }
    }
}
