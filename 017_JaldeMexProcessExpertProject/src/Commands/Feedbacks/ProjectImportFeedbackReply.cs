using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
    /// <summary>
    /// This class is data contract used to send the messages; and return the chosen project container; or none.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
    public class ProjectImportFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Gets or sets the Confirmed flag used to determine if the container selection is confirmed; or canceled.
        /// </summary>
        [DataMember]
        public bool Confirmed { get; set; }
    }
}
