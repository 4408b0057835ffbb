/*
 * Trigger arguments, derived from CommandTriggerArgs, that carry a list of CreateInstanceItem
 * entries under the member name InstanceCreationItem.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Application.Transient;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="InstanceCreationArgs")]
    public class InstanceCreationArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Null until assigned. An empty list is a distinct value from null on the wire, so readers
        /// should handle both cases.
        /// </summary>
        private List<CreateInstanceItem> _instancecreationitem;
        #endregion
    
        #region Properties
            [DataMember(Name="InstanceCreationItem")]
        public  List<CreateInstanceItem> InstanceCreationItem
        {
            get { return this._instancecreationitem; }
            set { this._instancecreationitem = value; }
        }
        #endregion
    }
}
