/*
 * Serializable FeedbackReply subtype with one boolean, UserResponse, which stays false when never
 * set.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "ProceedDeployFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class ProceedDeployFeedbackReply : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackReply
	{
		[DataMember(Name = "UserResponse")]
		public bool UserResponse { get; set; }
	}
}
