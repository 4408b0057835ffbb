/*
 * A feedback reply carrying a Confirmed flag and a list of ConflictTemplateItem values. The list
 * is stored as given, so it is not copied and stays null until assigned.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "ConflictTemplateReply", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public partial class ConflictTemplateReply : FeedbackReply
    {
        /// <summary>
        /// Defaults to false, so a reply that never sets it reads as not confirmed.
        /// </summary>
        private bool _confirmed;
        private List<ConflictTemplateItem> _resolvedtemplatelist;
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get
            {
                return _confirmed;
            }
            set
            {
                _confirmed = value;
            }
        }
        [DataMember(Name = "ResolvedTemplateList")]
        public List<ConflictTemplateItem> ResolvedTemplateList
        {
            get
            {
                return _resolvedtemplatelist;
            }
            set
            {
                _resolvedtemplatelist = value;
            }
        }
    }
}
