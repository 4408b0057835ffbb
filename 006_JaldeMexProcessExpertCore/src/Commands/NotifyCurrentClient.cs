/*
 * Carries a notification message, a severity, a System flag and an IsToAll flag as a serializable
 * command on a static target. Its members match those of NotifyAllClient, except that there is no
 * user name. The setters store values without checks, and Initialize does nothing.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Data;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Notify Current Client command
    /// </summary>
    [DataContract(Name = "NotifyCurrentClient", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class NotifyCurrentClient : StaticTargetCommand
    {
        /// <summary>
        /// Null until set; the setter does not reject null or empty text.
        /// </summary>
        private System.String _message;
        private TrailSeverity _severity;
        /// <summary>
        /// Defaults to false when not assigned, as does _istoall.
        /// </summary>
        private System.Boolean _system;
        private System.Boolean _istoall;

        /// <summary>
        /// The Message of client
        /// </summary>
        [DataMember(Name = "Message")]
        public System.String Message
        {
            get { return _message; }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// The Severity of client
        /// </summary>
        [DataMember(Name = "Severity")]
        public TrailSeverity Severity
        {
            get { return _severity; }
            set
            {
                // Any TrailSeverity value is stored as given, with no range check.
                _severity = value;
            }
        }

        /// <summary>
        /// The System
        /// </summary>
        [DataMember(Name = "System")]
        public System.Boolean System
        {
            get { return _system; }
            set
            {
                _system = value;
            }
        }

        /// <summary>
        /// The IsToAll
        /// </summary>
        [DataMember(Name = "IsToAll")]
        public System.Boolean IsToAll
        {
            get { return _istoall; }
            set
            {
                // The flag is only stored and serialized; nothing in this class acts on it.
                _istoall = value;
            }
        }

        /// <summary>
        /// Initialization for the Notify Current Client command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
