using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Source.DataObjects
{
    /// <summary>
    /// LastActionSummaryResult Datacontracts goes here.
    /// </summary>
    [DataContract(Name = "LastActionSummaryResult", Namespace = "JaldeMex.ProcessExpert.Core.Source.DataObjects")]
    public class LastActionSummaryResult : Result
    {
        /// <summary>
        /// An enum member that defaults to the zero value of TrailSeverity when it is not set.
        /// </summary>
        private Data.TrailSeverity _severity;
        /// <summary>
        /// Gets or sets the Severity
        /// </summary>
        [DataMember(Name = "Severity")]
        public Data.TrailSeverity Severity
        {
            get { return _severity; }
            set { _severity = value; }
        }

        /// <summary>
        /// The key is a string, unlike the long keys used elsewhere in these contracts.
        /// </summary>
        private string _key;
        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        [DataMember(Name = "Key")]
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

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

        private string _detailedmessage;
        /// <summary>
        /// Gets or sets the DetailedMessage
        /// </summary>
        [DataMember(Name = "DetailedMessage")]
        public string DetailedMessage
        {
            get
            {
                return _detailedmessage;
            }
            set
            {
                _detailedmessage = value;
            }
        }

        /// <summary>
        /// Null unless it is set, since none of these strings has a default.
        /// </summary>
        private string _action;
        /// <summary>
        /// Gets or sets the Action
        /// </summary>
        [DataMember(Name = "Action")]
        public string Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }

    }
}
