namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Feedback request raised when saving a template fails.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class SaveFails : FeedbackRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFails"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public SaveFails(object sender)
            : base(sender)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFails"/> class.
        /// </summary>
        public SaveFails()
        {
        }
    }
}
