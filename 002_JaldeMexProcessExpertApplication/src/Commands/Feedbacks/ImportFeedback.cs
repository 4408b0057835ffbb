using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    /// <summary>
    /// Represents FeedbackRequest used to get corresponding import application binding.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportFeedback : FeedbackRequest
    {
        /// <summary>
        /// Constructor which will set the source field in the base classs.
        /// </summary>
        /// <param name="source">source command, used to form source qualitfied name like command type name.</param>
        public ImportFeedback(object source)
            : base(source)
        { }

        /// <summary>
        /// Gets or sets the ImportableObjectInfo.
        /// </summary>
        [DataMember]
        public AppImportableObjectInfo ImportableObjectInfo { get; set; }
    }

    /// <summary>
    /// Represents FeedbackReply used to get corresponding import application binding.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets Confirmed.
        /// </summary>
        [DataMember]
        public bool Confirmed { get; set; }

        /// <summary>
        /// Gets or sets the value for ImportableObjectInfo.
        /// </summary>
        [DataMember]
        public AppImportableObjectInfo ImportableObjectInfo { get; set; }
    }
}
