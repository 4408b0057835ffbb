/*
 * A data contract command derived from StaticMultitargetCommand that adds a single AssetWorkSpace
 * reference. It is the only command here built on the multitarget base.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="DeleteWorkSpace")]
    public class DeleteWorkSpace : StaticMultitargetCommand
    {
        #region Attributes
        /// <summary>
        /// Null until set.
        /// </summary>
        private AssetWorkSpace _item;
        #endregion
    
        #region Properties
            /// <summary>
            /// The member name is lowercase item, matching the property. Data contract member names
            /// are case-sensitive, so a peer must send exactly item for this value to bind.
            /// </summary>
            [DataMember(Name="item")]
        public AssetWorkSpace item
        {
            get { return this._item; }
            set { this._item = value; }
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
        /// Initialize is empty.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
