/*
 * Carries an audit message, a severity and a flag named System as a serializable command on a
 * static target. The three values are plain fields read and written through properties, and
 * Initialize does nothing, so whatever handles the command receives exactly what the caller set.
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
    /// The Audit Event command
    /// </summary>
    [DataContract(Name = "AuditEvent", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AuditEvent : StaticTargetCommand
    {
        /// <summary>
        /// Null until set; the setter accepts null or empty text unchanged.
        /// </summary>
        private System.String _message;
        private TrailSeverity _severity;
        /// <summary>
        /// Defaults to false when never assigned.
        /// </summary>
        private System.Boolean _system;

        /// <summary>
        /// The Message of user
        /// </summary>
        [DataMember(Name = "Message")]
        public System.String Message
        {
            get { return _message; }
            set
            {
                // Stored as given, with no trimming or length check.
                _message = value;
            }
        }

        /// <summary>
        /// The Severity of audit trail
        /// </summary>
        [DataMember(Name = "Severity")]
        public TrailSeverity Severity
        {
            get { return _severity; }
            set
            {
                // Any TrailSeverity value, including one cast from a number the enum does not
                // name, is stored without checking.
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
        /// Initialization for the Audit Event command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
