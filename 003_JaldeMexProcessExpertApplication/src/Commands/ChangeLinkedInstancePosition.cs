/*
 * Bundles a list of key-and-position entries, a remove flag and a single instance key into a data
 * contract command derived from StaticTargetCommand. It carries the same list and flag as
 * ChangeAssetWorkSpaceInstacePosition, but pairs them with an instance key instead of an asset
 * key.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    /// <summary>
    /// Peers match this type by this contract Namespace and Name, so renaming the class alone does
    /// not change the wire contract.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="ChangeLinkedInstancePosition")]
    public class ChangeLinkedInstancePosition : StaticTargetCommand
    {
        #region Attributes
        /// <summary>
        /// Null until set. The property hands out the same reference, so changes to the returned
        /// list change the command.
        /// </summary>
        private List<LinkedInstanceData> _instancelist;
        private bool _isremoveoperation;
        /// <summary>
        /// A plain long can't be absent: an unset key reads as 0, the same as an explicit 0.
        /// </summary>
        private long _instancekey;
        #endregion
    
        #region Properties
            [DataMember(Name="InstanceList")]
        public  List<LinkedInstanceData> InstanceList
        {
            get { return this._instancelist; }
            set { this._instancelist = value; }
        }
            [DataMember(Name="IsRemoveOperation")]
        public bool IsRemoveOperation
        {
            get { return this._isremoveoperation; }
            set { this._isremoveoperation = value; }
        }
            [DataMember(Name="InstanceKey")]
        public long InstanceKey
        {
            get { return this._instancekey; }
            set { this._instancekey = value; }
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
        /// Initialize has no setup to do here.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
