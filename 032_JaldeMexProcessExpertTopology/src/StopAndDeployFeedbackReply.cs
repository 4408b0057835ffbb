/*
 * FeedbackReply subtype returning two serialized choices: a StartEngineAfterDeployment flag, and a
 * StopAndDeployFeedbackUserActionEnumerator value that is stored as given without validation.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "StopAndDeployFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class StopAndDeployFeedbackReply : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackReply
	{
		[DataMember(Name = "StartEngineAfterDeployment")]
		public bool StartEngineAfterDeployment { get; set; }

		[DataMember(Name = "StopAndDeployFeedbackUserActionEnum")]
		public StopAndDeployFeedbackUserActionEnumerator StopAndDeployFeedbackUserActionEnum { get; set; }
	}
}
