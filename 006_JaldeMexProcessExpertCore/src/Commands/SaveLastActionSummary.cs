/*
 * A serializable command carrying one summary record: a TrailSeverity, a key string, a short
 * message, a detailed message and an action string. Each property stores exactly what it is given
 * under the name in its DataMember attribute. Initialize supplies no defaults, so every field a
 * sender leaves unset travels as its type default.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "SaveLastActionSummary", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class SaveLastActionSummary : StaticTargetCommand
    {
        /// <summary>
        /// An enum field, so if it is never assigned it holds the zero value of TrailSeverity,
        /// whichever member that is.
        /// </summary>
        private TrailSeverity _severity;
        private string _key;
        /// <summary>
        /// Message and DetailedMessage are independent, and nothing here fills one from the other.
        /// </summary>
        private string _message;
        private string _detailedmessage;
        private string _action;
        [DataMember(Name = "Severity")]
        public TrailSeverity Severity
        {
            get
            {
                return _severity;
            }
            set
            {
                _severity = value;
            }
        }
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
        public override void Initialize()
        {
        }
    }
}
