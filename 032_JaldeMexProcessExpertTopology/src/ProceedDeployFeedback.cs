/*
 * Serializable FeedbackRequest subtype adding a single Message string, sent as data member Message
 * and null until set.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "ProceedDeployFeedback", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class ProceedDeployFeedback : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest
	{
		[DataMember(Name = "Message")]
		public string Message { get; set; }
	}
}
