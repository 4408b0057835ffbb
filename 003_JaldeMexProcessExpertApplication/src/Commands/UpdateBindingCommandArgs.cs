/*
 * Trigger arguments that carry a list of long interface link keys together with one BindingType
 * value, serialized as InterfaceLinkKeys and BindingType.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="UpdateBindingCommandArgs")]
    public class UpdateBindingCommandArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Null until assigned, and may hold duplicate keys.
        /// </summary>
        private List<long> _interfacelinkkeys;
        /// <summary>
        /// A single value stored alongside the whole key list, not one value per key.
        /// </summary>
        private BindingType _bindingtype;
        #endregion
    
        #region Properties
            [DataMember(Name="InterfaceLinkKeys")]
        public  List<long> InterfaceLinkKeys
        {
            get { return this._interfacelinkkeys; }
            set { this._interfacelinkkeys = value; }
        }
            [DataMember(Name="BindingType")]
        public BindingType BindingType
        {
            get { return this._bindingtype; }
            set { this._bindingtype = value; }
        }
        #endregion
    }
}
