namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Defines the Feedback request to stop and deploy while property or file changed
    /// </summary>    
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class StopAndDeployFeedback : FeedbackRequest
    {
        /// <summary>
        /// Initializes a new instance of the StopAndDeployFeedback class.
        /// </summary>
        /// <param name="source">Source component sending the request</param>
        public StopAndDeployFeedback(object source)
            : base(source)
        {            
        }

        /// <summary>
        /// Defines dialog box message 
        /// </summary>        
        [DataMember]
        public string Message { get; set; }        

        /// <summary>
        /// Defines the flag to check the requirement of wrap container dispose
        /// </summary>
        [DataMember]
        public bool WrapContainerDisposeRequired { get; set; }

        /// <summary>
        /// Defines the service handler 
        /// </summary>
        [DataMember]
        public ServiceHandler ServiceHandler { get; set; }
    }
}
