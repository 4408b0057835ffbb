using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Acquire View Lock command
    /// </summary>
    [DataContract(Name = "AcquireViewLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireViewLock : StaticTargetCommand
    {
        /// <summary>
        /// This is the only payload beyond the target. A null purpose is stored and sent as given.
        /// </summary>
        private System.String _purpose;

        /// <summary>
        /// The purpose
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
        /// Initialization for the Acquire View Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
