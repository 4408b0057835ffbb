/*
 * Reply that adds a Confirmed flag and a list of ResolvedInfo entries to FeedbackReply, both
 * serialized under the member names shown.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseTypes;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ImportConflictFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportConflictFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// False unless set, so a reply that never sets it reads as not confirmed.
        /// </summary>
        private bool _confirmed;
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }

        /// <summary>
        /// Null unless assigned, because the property never creates a list; readers must handle
        /// null as well as an empty list.
        /// </summary>
        private List<ResolvedInfo> _resolvedlist;
        [DataMember(Name = "ResolvedList")]
        public List<ResolvedInfo> ResolvedList
        {
            get { return _resolvedlist; }
            set { _resolvedlist = value; }
        }
    }
}
