/*
 * Defines the DeployChangesGroup user command, which carries a deployment context and a service
 * type string. It reuses the DeploymentContext type from Deploy and DeployChanges but exposes it
 * as DeploymentOption, so its wire element is named DeploymentOption rather than
 * DeploymentContext.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.BasicTypes;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    /// <summary>
    /// Class for DeployChangesGroup Command.
    /// </summary>
    [DataContract(Name="DeployChangesGroup", Namespace="JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class DeployChangesGroup : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
    {

        #region DataContract Members

        /// <summary>
        /// Options for Deployment
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext _deploymentoption;

        /// <summary>
        /// Options for Deployment
        /// </summary>
        [DataMember(Name = "DeploymentOption")]
        public JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext DeploymentOption 
        { 
            get { return _deploymentoption; } 
            set
            {
                // The wire name comes from the DataMember Name. Renaming this property would not
                // change the message, but changing the Name string would break exchange with peers
                // that still use the old name.
                _deploymentoption = value;
            }
        }

        /// <summary>
        /// For Service Deployment
        /// </summary>
        private string _servicetype;

        /// <summary>
        /// For Service Deployment
        /// </summary>
        [DataMember(Name = "ServiceType")]
        public string ServiceType 
        { 
            // Free text with no allowed-value check, so any string, including empty or null, is
            // carried as given.
            get { return _servicetype; } 
            set
            {
                _servicetype = value;
            }
        }
        #endregion DataContract Members

        /// <summary>
        /// Overrides the base hook with no work.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
