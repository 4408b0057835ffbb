/*
 * Defines a plain Command with an enforce-security flag, an engine and a service entity type
 * string. The members are independent field-backed properties that store exactly what is assigned,
 * so the flag defaults to false and the other two to null.
 */
using System;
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
    [DataContract(Name = "UpdateSecuredServiceHandler",
        Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class UpdateSecuredServiceHandler : Command
    {
        #region DataContract Members

        /// <summary>
        /// Uses the same element name, EnforceSecurity, as ModifyPasswordResult, though the two are
        /// separate contracts in the same namespace.
        /// </summary>
        private bool _enforcesecurity;

        /// <summary>
        /// Is Check Box for Secure Communication is selected
        /// </summary>
        [DataMember(Name = "EnforceSecurity")]
        public bool EnforceSecurity
        {
            get { return _enforcesecurity; }
            set
            {
                _enforcesecurity = value;
            }
        }

        /// <summary>
        /// Interface-typed, so the concrete object must be known to the serializer for the command
        /// to be written.
        /// </summary>
        private IEngine _engine;

        /// <summary>
        /// Engine in PE Project
        /// </summary>
        [DataMember(Name = "Engine")]
        public IEngine Engine
        {
            get { return _engine; }
            set
            {
                _engine = value;
            }
        }

        /// <summary>
        /// Free text with no allowed-value check; an unknown or null type is carried through
        /// unchanged.
        /// </summary>
        private string _serviceentitytype;

        /// <summary>
        /// Entity Type of Service that has to be added, like FTP, MMS, etc.
        /// </summary>
        [DataMember(Name = "ServiceEntityType")]
        public string ServiceEntityType
        {
            get { return _serviceentitytype; }
            set
            {
                _serviceentitytype = value;
            }
        }

        #endregion DataContract Members
    }
}
