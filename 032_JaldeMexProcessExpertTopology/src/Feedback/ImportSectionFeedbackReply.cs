/*
 * Holds the answer to a section-import feedback request: a Confirmed flag and the names of the
 * chosen sections, each serialized as a data member of this FeedbackReply subtype.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Feedback
{
    [DataContract(Name = "ImportSectionFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Topology.Feedback")]
    public class ImportSectionFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Starts as false, so a reply whose Confirmed member is never set reads as unconfirmed.
        /// </summary>
        private bool _confirmed;
        /// <summary>
        /// Null until assigned, not an empty list.
        /// </summary>
        private List<string> _selectedsections;

        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return this._confirmed; }
            set { this._confirmed = value; }
        }
        [DataMember(Name = "SelectedSections")]
        public List<string> SelectedSections
        {
            get { return this._selectedsections; }
            set { this._selectedsections = value; }
        }

    }
}
