using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// Contains BuildAndDeployChanges Command Handler Result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class BuildAndDeployChangesResult : Result
    {
        /// <summary>
        /// Gets or sets the summary message.
        /// </summary>
        /// <value>
        /// The summary message.
        /// </value>
        [DataMember]
        public string SummaryMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [close frame].
        /// </summary>
        [DataMember]
        public bool CloseFrame { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [Is Standby Deploy Changes failed]
        /// </summary>
        [DataMember]
        public bool IsStandbyDeployChangesFailed { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating if the Primary BuildChanges operation was a success
        /// </summary>
        [DataMember]
        public bool IsBuildChangeSuccess { get; set; }
        
        /// <summary>
        /// Gets or sets a failure message if the Standby BuildChanges result failed
        /// </summary>
        [DataMember]
        public string StandbyFailureMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the deployment is a Disconnect and Deploy or a regular Deploy operation
        /// </summary>
        [DataMember]
        public bool IsDisconnectAndDeploy { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [Is Configuration Changes done]
        /// </summary>
        [DataMember]
        public bool IsConfigurationChangesDone { get; set; }
        
        /// <summary>
        /// Gets or sets the engine target for the action
        /// </summary>
        [DataMember]
        public IEngine Engine { get; set; }

        /// <summary>
        /// Gets or sets the handler for the execution service.
        /// </summary>
        /// <value>
        /// The service handler.
        /// </value>
        [DataMember]
        public ServiceHandler ServiceHandler { get; set; }
    }
}
