/*
 * Feedback request carrying one AppImportableObjectInfo, serialized as the ImportableObjectInfo
 * member under this type's data contract name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ImportFeedback", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ImportFeedback : FeedbackRequest
    {
        /// <summary>
        /// Uses the same member name and type as ImportFeedbackReply, so both messages carry the
        /// object info under one wire name; null until assigned.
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
