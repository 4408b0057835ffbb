/*
 * FeedbackRequest subtype carrying a Message string, a WrapContainerDisposeRequired flag and a
 * ServiceHandler reference as serialized plain auto-properties; the reference members stay null
 * until assigned.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "StopAndDeployFeedback", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class StopAndDeployFeedback : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest
	{
		[DataMember(Name = "Message")]
		public string Message { get; set; }

		[DataMember(Name = "WrapContainerDisposeRequired")]
		public bool WrapContainerDisposeRequired { get; set; }

		[DataMember(Name = "ServiceHandler")]
		public ServiceHandler ServiceHandler { get; set; }
	}
}
