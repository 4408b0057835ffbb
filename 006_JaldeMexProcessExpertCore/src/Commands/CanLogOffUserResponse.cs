/*
 * A serializable command holding a token target, a session Guid and a flag for whether an
 * operation is in progress. The properties store values unchanged and Initialize is empty.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "CanLogOffUserResponse", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class CanLogOffUserResponse : StaticTargetCommand
    {
        private string _tokentarget;
        /// <summary>
        /// A command built without setting this keeps Guid.Empty, which a receiver cannot tell
        /// apart from an explicitly empty id.
        /// </summary>
        private Guid _sessionid;
        /// <summary>
        /// Starts as false, so an unset flag reads as no operation in progress.
        /// </summary>
        private bool _isoperationinprogress;
        [DataMember(Name = "TokenTarget")]
        public string TokenTarget
        {
            get
            {
                return _tokentarget;
            }
            set
            {
                _tokentarget = value;
            }
        }
        [DataMember(Name = "SessionId")]
        public Guid SessionId
        {
            get
            {
                return _sessionid;
            }
            set
            {
                _sessionid = value;
            }
        }
        [DataMember(Name = "IsOperationInProgress")]
        public bool IsOperationInProgress
        {
            get
            {
                return _isoperationinprogress;
            }
            set
            {
                _isoperationinprogress = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
