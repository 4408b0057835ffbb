/*
 * Returns a list of ServiceHandlerPasswordInfo entries on top of the base Result. This is the same
 * element type that the ValidateMultiplePasswords command sends, so request and reply share one
 * item shape.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "ValidateMultiplePasswordResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class ValidateMultiplePasswordResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
    {
        #region DataContracts

        /// <summary>
        /// Not initialized, so the list is null until assigned. A reader must handle null as well
        /// as an empty list, and nothing enforces one entry per handler or forbids duplicates.
        /// </summary>
        private List<JaldeMex.ProcessExpert.Topology.Transient.ServiceHandlerPasswordInfo> _servicehandlerspasswordresult;

        [DataMember(Name = "ServiceHandlersPasswordResult")]
        public List<JaldeMex.ProcessExpert.Topology.Transient.ServiceHandlerPasswordInfo> ServiceHandlersPasswordResult
        {
            get { return _servicehandlerspasswordresult; }
            set
            {
                // Stores the list as given.
                _servicehandlerspasswordresult = value;
            }
        }

        #endregion DataContracts        
    }
}
