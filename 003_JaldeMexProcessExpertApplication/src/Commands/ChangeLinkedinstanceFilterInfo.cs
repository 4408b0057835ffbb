/*
 * Carries a workspace key, an instance key and two independent filter flags as a data contract
 * command derived from StaticTargetCommand. The flags are separate booleans, so all four on/off
 * combinations can be expressed. Each value is serialized under the name in its DataMember
 * attribute.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    /// <summary>
    /// Peers match this type by the contract Namespace and Name given here.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="ChangeLinkedinstanceFilterInfo")]
    public class ChangeLinkedinstanceFilterInfo : StaticTargetCommand
    {
        #region Attributes
        /// <summary>
        /// Both keys are plain longs, so an unset key reads as 0 rather than as missing.
        /// </summary>
        private long _workspacekey;
        private long _instancekey;
        /// <summary>
        /// Both flags default to false, so a newly built command has neither flag set until a
        /// caller sets them.
        /// </summary>
        private bool _isdisabledfiltered;
        private bool _isunlinkedfiltered;
        #endregion
    
        #region Properties
            [DataMember(Name="WorkspaceKey")]
        public long WorkspaceKey
        {
            get { return this._workspacekey; }
            set { this._workspacekey = value; }
        }
            [DataMember(Name="InstanceKey")]
        public long InstanceKey
        {
            get { return this._instancekey; }
            set { this._instancekey = value; }
        }
            [DataMember(Name="IsDisabledFiltered")]
        public bool IsDisabledFiltered
        {
            get { return this._isdisabledfiltered; }
            set { this._isdisabledfiltered = value; }
        }
            [DataMember(Name="IsUnlinkedFiltered")]
        public bool IsUnlinkedFiltered
        {
            get { return this._isunlinkedfiltered; }
            set { this._isunlinkedfiltered = value; }
        }
        #endregion
        #region Methods
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }
        /// <summary>
        /// Initialize is empty, so only the four data members shape what the command carries.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
