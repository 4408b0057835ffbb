/*
 * Data contracts for exporting the topology to CSV: a feedback request, a reply reporting whether
 * the path is available, and a task that carries only an integer Id. The request constructors
 * forward to FeedbackRequest, with or without a source object.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public class ExportTopologyCsvFeedback : FeedbackRequest
    {
        public ExportTopologyCsvFeedback()
            : base()
        {
        }

        public ExportTopologyCsvFeedback(object source)
            : base(source)
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public class ExportTopologyCsvFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool IsPathAvailable { get; set; }

        public ExportTopologyCsvFeedbackReply()
            : base()
        {
            // DataContractSerializer does not run constructors, so a deserialized reply takes
            // IsPathAvailable from the payload rather than from this default.
            this.IsPathAvailable = true;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public class ExportTopologyCsvTask
    {
        [DataMember]
        public int Id { get; set; }

        public ExportTopologyCsvTask()
        {
        }
    }
}
