/*
 * Feedback request carrying one ImportConflictObjectInfo as a nested serialized member, identified
 * on the wire by the data contract name and namespace given.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseTypes;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ImportConflictFeedback", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportConflictFeedback : FeedbackRequest
    {
        /// <summary>
        /// Null until assigned; a request serialized without it comes back with null here, so
        /// readers must check before use.
        /// </summary>
        private ImportConflictObjectInfo _importconflictobjectinfo;
        [DataMember(Name = "ImportConflictObjectInfo")]
        public ImportConflictObjectInfo ImportConflictObjectInfo
        {
            get { return _importconflictobjectinfo; }
            set { _importconflictobjectinfo = value; }
        }
    }
}
