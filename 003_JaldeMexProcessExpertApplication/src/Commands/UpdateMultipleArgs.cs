/*
 * An UpdateArgs subtype whose payload is a list of further UpdateArgs, so several updates travel
 * as one. Because the list's element type is the base class, it can hold other subtypes, including
 * nested UpdateMultipleArgs.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.MessagingInfra.Routing.Recipients;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="UpdateMultipleArgs")]
    public class UpdateMultipleArgs : UpdateArgs
    {
        #region Attributes
        /// <summary>
        /// Null until assigned. For DataContractSerializer to read elements that are subclasses of
        /// UpdateArgs, those subclasses must be declared as known types to the serializer.
        /// </summary>
        private List<UpdateArgs> _updatearguments;
        #endregion
    
        #region Properties
            [DataMember(Name="UpdateArguments")]
        public List<UpdateArgs> UpdateArguments
        {
            get { return this._updatearguments; }
            set { this._updatearguments = value; }
        }
        #endregion
    }
}
