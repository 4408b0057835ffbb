/*
 * Command derived from StaticTargetCommandWithArgs that adds three serialized members: the
 * LastRowIdentifier string and the CreateNewRow and AddAfter flags. All three are plain fields
 * with no checks, so any combination can be set and sent, including a null identifier with both
 * flags true.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Name = "ReorderFolder", Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ReorderFolder : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Null until assigned; nothing ties its value to the two flags below.
        /// </summary>
        private string _lastrowidentifier;
        [DataMember(Name = "LastRowIdentifier")]
        public string LastRowIdentifier
        {
            get { return _lastrowidentifier; }
            set { _lastrowidentifier = value; }
        }

        private bool _createnewrow;
        [DataMember(Name = "CreateNewRow")]
        public bool CreateNewRow
        {
            get { return _createnewrow; }
            set { _createnewrow = value; }
        }

        /// <summary>
        /// Defaults to false when unset or absent from the payload, as does CreateNewRow.
        /// </summary>
        private bool _addafter;
        [DataMember(Name = "AddAfter")]
        public bool AddAfter
        {
            get { return _addafter; }
            set { _addafter = value; }
        }

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Empty body with no base call, so Initialize does not reset the three members.
        /// </summary>
        public override void Initialize()
        {
            
        }
    }
}
