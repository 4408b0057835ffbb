/*
 * Trigger arguments, derived from CommandTriggerArgs, that hold a list of key-and-position entries
 * under the contract member name LinkInstances.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="ChangeLinkinstancePositionArgs")]
    public class ChangeLinkinstancePositionArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Null until assigned. The getter returns the stored list itself, so callers that add to
        /// it change these args in place.
        /// </summary>
        private List<LinkedInstanceData> _linkinstances;
        #endregion
    
        #region Properties
            [DataMember(Name="LinkInstances")]
        public  List<LinkedInstanceData> LinkInstances
        {
            get { return this._linkinstances; }
            set { this._linkinstances = value; }
        }
        #endregion
    }
}
