/*
 * Trigger arguments that carry a list of CopyPasteDataItem entries together with one
 * ApplicationFolder target, serialized as MovedItems and Target.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="MoveAcrossSystemArgs")]
    public class MoveAcrossSystemArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Null until assigned. The list accepts duplicates and keeps insertion order, and nothing
        /// here filters either.
        /// </summary>
        private List<CopyPasteDataItem> _moveditems;
        /// <summary>
        /// A single target shared by every entry in MovedItems, rather than one target per item.
        /// </summary>
        private ApplicationFolder _target;
        #endregion
    
        #region Properties
            [DataMember(Name="MovedItems")]
        public  List<CopyPasteDataItem> MovedItems
        {
            get { return this._moveditems; }
            set { this._moveditems = value; }
        }
            [DataMember(Name="Target")]
        public ApplicationFolder Target
        {
            get { return this._target; }
            set { this._target = value; }
        }
        #endregion
    }
}
