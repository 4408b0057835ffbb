using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;

namespace JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks
{
    /// <summary>
    /// Feedback request to get the status of the topology CSV export.
    /// </summary>    
    [DataContract(Name = "ExportTopologyCsvFeedback", Namespace = "JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public partial class ExportTopologyCsvFeedback : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest
    {
    }
}
