/*
 * A data contract grouping messages by level into three string lists (errors, warnings and
 * informatory messages), plus an integer count of embedded warnings. The lists are exposed as
 * given rather than copied or created, so they stay null until assigned and callers share the same
 * list instance.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "Summary", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class Summary
    {
        private List<string> _errormessages;
        private List<string> _warningmessages;
        private List<string> _informatorymessages;
        /// <summary>
        /// Kept separate from WarningMessages, and nothing here derives it from that list's Count.
        /// For example, three warning strings and an EmbeddedWarningCount of 0 can coexist.
        /// </summary>
        private int _embeddedwarningcount;
        [DataMember(Name = "ErrorMessages")]
        public List<string> ErrorMessages
        {
            get
            {
                return _errormessages;
            }
            set
            {
                _errormessages = value;
            }
        }
        [DataMember(Name = "WarningMessages")]
        public List<string> WarningMessages
        {
            get
            {
                return _warningmessages;
            }
            set
            {
                _warningmessages = value;
            }
        }
        [DataMember(Name = "InformatoryMessages")]
        public List<string> InformatoryMessages
        {
            get
            {
                return _informatorymessages;
            }
            set
            {
                _informatorymessages = value;
            }
        }
        [DataMember(Name = "EmbeddedWarningCount")]
        public int EmbeddedWarningCount
        {
            get
            {
                return _embeddedwarningcount;
            }
            set
            {
                _embeddedwarningcount = value;
            }
        }
    }
}
