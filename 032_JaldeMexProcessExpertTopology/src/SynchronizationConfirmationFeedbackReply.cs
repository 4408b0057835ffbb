/*
 * FeedbackReply subtype carrying one serialized boolean, IsStopStandbyEngine, which stays false
 * when the reply never sets it.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "SynchronizationConfirmationFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class SynchronizationConfirmationFeedbackReply : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackReply
	{
		[DataMember(Name = "IsStopStandbyEngine")]
		public bool IsStopStandbyEngine { get; set; }
	}
}
