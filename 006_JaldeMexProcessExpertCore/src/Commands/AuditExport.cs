/*
 * Carries a start and an end time as a serializable command on a static target. Both values are
 * plain fields exposed under the data member names StartDateTime and EndDateTime, and Initialize
 * does nothing.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Audit Export command
    /// </summary>
    [DataContract(Name = "AuditExport", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AuditExport : StaticTargetCommand
    {
        /// <summary>
        /// Holds DateTime.MinValue until assigned, so an unset bound serializes as that value.
        /// </summary>
        private System.DateTime _startdatetime;
        private System.DateTime _enddatetime;

        /// <summary>
        /// The Start DateTime
        /// </summary>
        [DataMember(Name = "StartDateTime")]
        public System.DateTime StartDateTime
        {
            get { return _startdatetime; }
            set
            {
                // Each setter stores its value on its own, so the two bounds may be set in either
                // order, and nothing here compares them.
                _startdatetime = value;
            }
        }

        /// <summary>
        /// The End DateTime
        /// </summary>
        [DataMember(Name = "EndDateTime")]
        public System.DateTime EndDateTime
        {
            get { return _enddatetime; }
            set
            {
                _enddatetime = value;
            }
        }

        /// <summary>
        /// Initialization for the Audit Export command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
