/*
 * FeedbackRequest subtype carrying two serialized strings, ServerFilename and ConnectionAddress,
 * as plain auto-properties with no checks; both are null unless the sender sets them.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "UpdatePasswordInDefaultProjectFeedback", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class UpdatePasswordInDefaultProjectFeedback : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackRequest
	{
		[DataMember(Name = "ServerFilename")]
		public string ServerFilename { get; set; }

		[DataMember(Name = "ConnectionAddress")]
		public string ConnectionAddress { get; set; }
	}
}
