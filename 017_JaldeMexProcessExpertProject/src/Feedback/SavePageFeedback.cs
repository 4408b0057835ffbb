/*
 * A feedback request data contract raised while saving a page. It forwards its source to
 * FeedbackRequest and serializes a string identifier, a numeric key and a flag saying whether the
 * project is to be divided.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class SavePageFeedback : FeedbackRequest
    {
        public SavePageFeedback(object source) : base(source)
        {
        }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public long Key { get; set; }

        [DataMember]
        public bool IsProjectToBeDivided { get; set; }
    }
}
