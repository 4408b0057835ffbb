using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    /// <summary>
    /// Represents FeedbackRequest used for export application.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationFeedback : FeedbackRequest
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ExportApplicationFeedback()
        { }

        /// <summary>
        /// Constructor which will set the source field in the base classs.
        /// </summary>
        /// <param name="source">source command, used to form source qualitfied name like command type name.</param>
        public ExportApplicationFeedback(object source)
            : base(source)
        { }
    }

    /// <summary>
    /// Represents FeedbackReply used for export application.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ExportApplicationFeedbackReply()
        {
            // Defaults to true, so a reply that never sets this field reports the path as
            // available.
            IsPathAvailable = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether user have access to download folder.
        /// </summary>
        [DataMember]
        public bool IsPathAvailable { get; set; }
    }

    /// <summary>
    /// Represents Export Application Task.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationTask
    {
        /// <summary>
        /// Gets or sets ExportApplicationTask Identifier.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
    }
}
