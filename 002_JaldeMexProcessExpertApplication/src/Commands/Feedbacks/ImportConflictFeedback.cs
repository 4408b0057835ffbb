using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    /// <summary>
    /// Represents FeedbackRequest used to get corresponding import application binding.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportConflictFeedback : FeedbackRequest
    {
        /// <summary>
        /// Gets or sets the ImportableConflictObjectInfo.
        /// </summary>
        [DataMember]
        public ImportConflictObjectInfo ImportConflictObjectInfo { get; set; }
    }

    /// <summary>
    /// Represents FeedbackReply used to get corresponding import application binding.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportConflictFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets Confirmed.
        /// </summary>
        [DataMember]
        public bool Confirmed { get; set; }

        /// <summary>
        /// Gets or sets Conflict List resolved.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The setter is not used anywhere in server but will be set in client as part of feedback reply.")]
        public IList<ResolvedInfo> ResolvedList { get; set; }
    }
}
