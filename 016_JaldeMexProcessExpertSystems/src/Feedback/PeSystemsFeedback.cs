using System.Runtime.Serialization;
using FeedBack = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Systems.Feedback
{
    /// <summary>
    /// Feedback for report generation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Feedback", Name = "GenerateReportFeedback")]
    public class GenerateReportFeedback : FeedBack.FeedbackRequest
    {
        /// <summary>
        /// Report path.
        /// </summary>
        [DataMember]
        public string PathInfo { get; set; }
    }

    /// <summary>
    /// Feedback reply for report generation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Feedback", Name = "GenerateReportFeedbackReply")]
    public class GenerateReportFeedbackReply : FeedBack.FeedbackReply
    {
        /// <summary>
        /// Has the report been saved?
        /// </summary>
        [DataMember]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Report path.
        /// </summary>
        [DataMember]
        public string PathInfo { get; set; }        
    }

    /// <summary>
    /// Feedback for restore backup.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Feedback", Name = "RestoreBackupFeedback")]
    public class RestoreBackupFeedback : FeedBack.FeedbackRequest
    {
        /// <summary>
        /// Archive path.
        /// </summary>
        [DataMember]
        public string PathInfo { get; set; }
    }
    
    /// <summary>
    /// Feedback reply for restore backup.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Feedback", Name = "RestoreBackupFeedBackReply")]
    public class RestoreBackupFeedBackReply : FeedBack.FeedbackReply
    {
        /// <summary>
        /// Is the restore process successful.
        /// </summary>
        [DataMember]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Archive path.
        /// </summary>
        [DataMember]
        public string PathInfo { get; set; }

        /// <summary>
        ///  Has the operation been aborted.
        /// </summary>
        [DataMember]
        public bool IsAbort { get; set; }
    }
}
