namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.PeSystems.Commons;

    /// <summary>
    /// This is the reply to a command feedback prompt. Cancel defaults to false, so a reply without
    /// it lets the command go on.
    /// </summary>
    [DataContract(Name = "CommandFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class CommandFeedbackReply : FeedbackReply
    {
        private bool _cancel;
        /// <summary>
        /// Gets or sets a value indicating whether the command has been canceled by the user
        /// </summary>
        /// <value> <c>true</c> if canceled; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Cancel")]
        public bool Cancel
        {
            get { return this._cancel; }
            set { _cancel = value; }
        }
    }
}
