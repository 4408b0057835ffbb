using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Source.DataObjects
{
    /// <summary>
    /// The outcome of the last action on an entity, sent to clients. It has no parameterless
    /// constructor, so serializers that need one must create the object without calling a
    /// constructor.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Source.DataObjects")]
    public class LastActionSummaryResult : Result
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LastActionSummaryResult"/> class.
        /// </summary>
        /// <param name="severity">The severity.</param>
        /// <param name="entityKey">The entity key.</param>
        /// <param name="message">The message.</param>
        /// <param name="detailedMessage">The detailed message.</param>
        /// <param name="action">The action.</param>
        public LastActionSummaryResult(TrailSeverity severity, string entityKey, string message, string detailedMessage, string action)
        {
            Severity = severity;
            Key = entityKey;
            Message = message;
            DetailedMessage = detailedMessage;
            Action = action;
        }

        /// <summary>
        /// Gets or sets the last action summary severity
        /// </summary>
        [DataMember]
        public TrailSeverity Severity { get; set; }

        /// <summary>
        /// Gets or sets the entity Key contained in the last action summary
        /// </summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the event Message text
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the detailed message text
        /// </summary>
        [DataMember]
        public string DetailedMessage { get; set; }

        /// <summary>
        /// Gets or sets the action
        /// </summary>
        [DataMember]
        public string Action { get; set; }
    }
}
