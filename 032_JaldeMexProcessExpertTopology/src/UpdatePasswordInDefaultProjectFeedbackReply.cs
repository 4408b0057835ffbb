/*
 * FeedbackReply subtype with an IsFileUpdated flag and a free-text FailureMessage string. Nothing
 * links the two, so any combination of values can arrive.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "UpdatePasswordInDefaultProjectFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class UpdatePasswordInDefaultProjectFeedbackReply : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackReply
	{
		[DataMember(Name = "IsFileUpdated")]
		public bool IsFileUpdated { get; set; }
		[DataMember(Name = "FailureMessage")]
		public string FailureMessage { get; set; }

	}
}
