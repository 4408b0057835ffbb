/*
 * Carries a client notification as a serializable command on a static target: a message, a
 * severity, a System flag, an IsToAll flag and a user name. It has the same first four members as
 * NotifyCurrentClient, plus UserName. Every property is a plain field with no validation, and
 * Initialize does nothing, so the values reach the command's handler exactly as set.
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
    /// The Notify All Client command
    /// </summary>
    [DataContract(Name = "NotifyAllClient", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class NotifyAllClient : StaticTargetCommand
    {
        /// <summary>
        /// Null until set; null or empty text is stored unchanged.
        /// </summary>
        private System.String _message;
        private TrailSeverity _severity;
        /// <summary>
        /// Both booleans default to false when never assigned, so a command whose IsToAll is left
        /// unset serializes with false.
        /// </summary>
        private System.Boolean _system;
        private System.Boolean _istoall;
        /// <summary>
        /// No format check is made on the name; it is serialized under the data member name
        /// UserName as given.
        /// </summary>
        private System.String _username;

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
                _istoall = value;
            }
        }

        /// <summary>
        /// The user name
        /// </summary>
        [DataMember(Name = "UserName")]
        public System.String UserName
        {
            get { return _username; }
            set
            {
                _username = value;
            }
        }

        /// <summary>
        /// Initialization for the Notify All Client command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
