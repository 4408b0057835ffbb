/*
 * Trigger arguments that carry a list of long keys under the member name LinkKeys.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="RemoveLinkArgs")]
    public class RemoveLinkArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// A List&lt;long&gt; accepts duplicates and any order, and this class removes neither. It
        /// is null until assigned.
        /// </summary>
        private List<long> _linkkeys;
        #endregion
    
        #region Properties
            [DataMember(Name="LinkKeys")]
        public  List<long> LinkKeys
        {
            get { return this._linkkeys; }
            set { this._linkkeys = value; }
        }
        #endregion
    }
}
