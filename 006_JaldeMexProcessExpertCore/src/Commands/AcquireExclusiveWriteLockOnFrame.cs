using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Acquire Exclusive Write Lock on Frame command
    /// </summary>
    [DataContract(Name = "AcquireExclusiveWriteLockOnFrame", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireExclusiveWriteLockOnFrame : StaticTargetCommand
    {
        /// <summary>
        /// This class is the write-lock counterpart of the all-lock command and carries no
        /// linked-entities list. Its lock request covers only EntitiesInfo.
        /// </summary>
        private System.String _purpose;
        /// <summary>
        /// This list starts null and no default is supplied, so a sender that omits it yields null
        /// on the server.
        /// </summary>
        private System.Collections.Generic.List<TransientEntityInfo> _entitiesinfo;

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
        /// The entities
        /// </summary>
        [DataMember(Name = "EntitiesInfo")]
        public System.Collections.Generic.List<TransientEntityInfo> EntitiesInfo
        {
            get { return _entitiesinfo; }
            set
            {
                _entitiesinfo = value;
            }
        }

        /// <summary>
        /// Initialization for the Acquire Exclusive Write Lock on Frame command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
