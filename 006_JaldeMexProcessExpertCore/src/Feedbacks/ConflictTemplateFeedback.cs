/*
 * Carries template conflicts through a feedback round-trip. ConflictTemplateFeedback, a
 * FeedbackRequest, holds a message and a list of ConflictTemplateItem entries. Each item, a
 * FeedbackReply, pairs a part number with its candidate template names and a SelectedTemplate
 * string. All members are plain serialized fields with no checks, so either list may arrive null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Name = "ConflictTemplateFeedback", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class ConflictTemplateFeedback : FeedbackRequest
    {
        /// <summary>
        /// Null until set. Order and duplicates are kept exactly as the sender put them in.
        /// </summary>
        private List<ConflictTemplateItem> _conflicts;
        /// <summary>
        /// Gets or sets the Conflict Templates
        /// </summary>
        [DataMember(Name = "Conflicts")]
        public List<ConflictTemplateItem> Conflicts
        {
            get { return _conflicts; }
            set { _conflicts = value; }
        }

        private string _message;
        /// <summary>
        /// Gets or sets the Message
        /// </summary>
        [DataMember(Name = "Message")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
    /// <summary>
    /// Nothing here ties SelectedTemplate to an entry of Templates, so any string, including one
    /// not in the list, is stored as given.
    /// </summary>
    [DataContract(Name = "ConflictTemplateItem", Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class ConflictTemplateItem : FeedbackReply
    {
        private string _partno;
        /// <summary>
        /// Gets or sets the PartNo
        /// </summary>
        [DataMember(Name = "PartNo")]
        public string PartNo
        {
            get { return _partno; }
            set { _partno = value; }
        }

        private List<string> _templates;
        /// <summary>
        /// Gets or sets the Conflict Templates
        /// </summary>
        [DataMember(Name = "Templates")]
        public List<string> Templates
        {
            get { return _templates; }
            set { _templates = value; }
        }

        private string _selectedtemplate;
        /// <summary>
        /// Gets or sets the SelectedTemplate
        /// </summary>
        [DataMember(Name = "SelectedTemplate")]
        public string SelectedTemplate
        {
            get { return _selectedtemplate; }
            set { _selectedtemplate = value; }
        }
    }
}
