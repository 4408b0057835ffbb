namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

	/// <summary>
	/// The reply to an ItemNotFound prompt; the ItemNotFoundReplyValue chosen by the user is
	/// carried in Value.
	/// </summary>
	[DataContract( Name = "ItemNotFoundReply", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks" )]
	public class ItemNotFoundReply : FeedbackReply
	{
		/// <summary>
		/// The reply value
		/// </summary>
		private ItemNotFoundReplyValue _value;

		/// <summary>
		/// Gets or sets the reply value
		/// </summary>
		/// <value>
		/// The reply value
		/// </value>
		[DataMember( Name = "Value" )]
		public ItemNotFoundReplyValue Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
