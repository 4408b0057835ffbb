/*
 * FeedbackRequest subtype adding only a Message string, serialized under the name Message and null
 * until assigned.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "SynchronizationConfirmationFeedback", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class SynchronizationConfirmationFeedback : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest
	{
		[DataMember(Name = "Message")]
		public string Message { get; set; }
	}
}
