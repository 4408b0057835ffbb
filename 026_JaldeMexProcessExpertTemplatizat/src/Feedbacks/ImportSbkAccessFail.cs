namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Feedback request raised when the import file cannot be accessed.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class ImportSbkAccessFail : FeedbackRequest
    {
        /// <summary>
        /// Gets and sets value for Server File Path
        /// </summary>
        [DataMember]
        public string ServerFilePath { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportSbkAccessFail"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public ImportSbkAccessFail(object sender)
            : base(sender)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportSbkAccessFail"/> class.
        /// </summary>
        public ImportSbkAccessFail()
        {
        }
    }
}
