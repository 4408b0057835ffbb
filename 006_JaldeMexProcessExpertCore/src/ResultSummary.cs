/*
 * Serializable summary of a finished operation: a Message string and a CompletedWithWarnings flag,
 * with no logic of its own.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core
{
    [DataContract(Name = "ResultSummary", Namespace = "JaldeMex.ProcessExpert.Core")]
    public class ResultSummary
    {
        #region Data Members

        private string _message;
        /// <summary>
        /// Gets or sets the Message
        /// </summary>
        [DataMember(Name = "Message")]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// Defaults to false, so a summary where this flag was never set reads as having no
        /// warnings.
        /// </summary>
        private bool _completedwithwarnings;
        /// <summary>
        /// Gets or sets the CompletedWithWarnings
        /// </summary>
        [DataMember(Name = "CompletedWithWarnings")]
        public bool CompletedWithWarnings
        {
            get
            {
                return _completedwithwarnings;
            }
            set
            {
                _completedwithwarnings = value;
            }
        }
        #endregion
    }
}
