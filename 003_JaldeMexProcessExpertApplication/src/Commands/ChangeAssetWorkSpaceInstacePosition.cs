/*
 * Packages an asset key, a list of key-and-position entries and a remove flag into one data
 * contract command derived from StaticTargetCommand, so the three values travel together between
 * sender and receiver. Only the members marked DataMember are serialized, and they go out under
 * the names written in their attributes.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    /// <summary>
    /// Peers match this type by the contract Namespace and Name, not by the CLR type name, so
    /// changing either string breaks any peer that still uses the old contract.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="ChangeAssetWorkSpaceInstacePosition")]
    public class ChangeAssetWorkSpaceInstacePosition : StaticTargetCommand
    {
        #region Attributes
        private long _assetkey;
        /// <summary>
        /// Null until assigned, and also after deserialization if the member is missing, so readers
        /// must handle null as well as an empty list.
        /// </summary>
        private List<LinkedInstanceData> _instancelist;
        /// <summary>
        /// Defaults to false, so a sender that never sets it gets the non-remove case.
        /// </summary>
        private bool _isremoveoperation;
        #endregion
    
        #region Properties
            [DataMember(Name="AssetKey")]
        public long AssetKey
        {
            get { return this._assetkey; }
            set { this._assetkey = value; }
        }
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
        /// Initialize does nothing, so the command needs no setup beyond assigning its data
        /// members.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
