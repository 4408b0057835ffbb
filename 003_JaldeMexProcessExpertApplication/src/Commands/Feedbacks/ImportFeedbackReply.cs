/*
 * Repeats ImportFeedback's ImportableObjectInfo member and adds a Confirmed flag, both serialized
 * on top of FeedbackReply.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ImportFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// False by default, so a reply that omits it reads as not confirmed.
        /// </summary>
        private bool _confirmed;
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }

        /// <summary>
        /// Same type and member name as ImportFeedback.ImportableObjectInfo, so a reply can carry
        /// that object info back.
        /// </summary>
        private AppImportableObjectInfo _importableobjectinfo;
        [DataMember(Name = "ImportableObjectInfo")]
        public AppImportableObjectInfo ImportableObjectInfo
        {
            get { return _importableobjectinfo; }
            set { _importableobjectinfo = value; }
        }
    }
}
