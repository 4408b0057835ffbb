using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The SetViewFrameLock command
    /// </summary>
    [DataContract(Name = "SetViewFrameLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SetViewFrameLock : StaticTargetCommand
    {
        /// <summary>
        /// The string is stored unvalidated and may be null.
        /// </summary>
        private System.String _purpose;
        /// <summary>
        /// This flag defaults to false when a sender leaves it out, since bool members deserialize
        /// to their default.
        /// </summary>
        private System.Boolean _islockiconrequired;

        /// <summary>
        /// The Purpose of the Set View Frame Lock
        /// </summary>
        [DataMember(Name = "Purpose")]
        public System.String Purpose
        {
            get { return _purpose; }
            set
            {
                _purpose = value;
            }
        }

        /// <summary>
        /// The flag to indicate whether lock icon is required
        /// </summary>
        [DataMember(Name = "IsLockIconRequired")]
        public System.Boolean IsLockIconRequired
        {
            get { return _islockiconrequired; }
            set
            {
                _islockiconrequired = value;
            }
        }

        /// <summary>
        /// Initialization for the Set View Frame Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
