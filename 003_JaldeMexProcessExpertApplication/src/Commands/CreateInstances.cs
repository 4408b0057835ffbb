/*
 * A StaticTargetCommand data contract carrying a single CreateInstanceItem, from the Transient
 * namespace, under the member name CreateInstanceInfo.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Application.Transient;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CreateInstances")]
    public class CreateInstances : StaticTargetCommand
    {
        #region Attributes
        /// <summary>
        /// Holds one CreateInstanceItem reference, not a collection. It is null when not set, so
        /// readers must check before using it.
        /// </summary>
        private CreateInstanceItem _createinstanceinfo;
        #endregion
    
        #region Properties
            /// <summary>
            /// The serialized name is CreateInstanceInfo, so existing payloads keep matching as
            /// long as this attribute string stays the same, even if the property is renamed.
            /// </summary>
            [DataMember(Name="CreateInstanceInfo")]
        public CreateInstanceItem CreateInstanceInfo
        {
            get { return this._createinstanceinfo; }
            set { this._createinstanceinfo = value; }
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
