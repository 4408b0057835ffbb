namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;

    /// <summary>
    ///     The Can Open Project Explorer Result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class CanOpenProjectExplorerResult
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the result is success or not
        /// </summary>
        [DataMember]
        public bool IsSuccess { get; set; }

        /// <summary>
        ///     Gets or sets the reason of the response
        /// </summary>
        [DataMember]
        public string Reason { get; set; }

        /// <summary>
        ///     Gets or sets details in case of failure
        /// </summary>
        [DataMember]
        public string Details { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CanOpenProjectExplorerResult" /> class
        /// </summary>
        /// <param name="reason">Result reason</param>
        /// <param name="details">Result details</param>
        /// <param name="success">Result success</param>
        public CanOpenProjectExplorerResult(string reason, string details, bool success)
        {
            // All three values are stored as given; a failed result is expected to carry its
            // explanation in Details, but nothing enforces that.
            this.Reason = reason;
            this.Details = details;
            this.IsSuccess = success;
        }
    }
}
