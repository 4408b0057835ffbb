/*
 * Defines the Deploy user command as a serializable bag of deployment inputs: a deployment
 * context, a redeploy flag, a connection IP address, a start-after-deploy flag and the list of
 * files chosen for deployment. Every property is a plain field-backed accessor with no validation
 * or coupling, so each value travels exactly as the sender set it. The same DeploymentContext type
 * is also carried by DeployChanges and, under the wire name DeploymentOption, by
 * DeployChangesGroup.
 */
using System.Collections.Generic;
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
    /// Class for Deploy Command.
    /// </summary>
    [DataContract(Name="Deploy", Namespace="JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class Deploy : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
    {
		#region DataContract Members

        /// <summary>
        /// DeploymentContext
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext _deploymentcontext;

        /// <summary>
        ///  Deploy context
        /// </summary>
        [DataMember(Name = "DeploymentContext")]
        public JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext DeploymentContext 
        { 
            get { return _deploymentcontext; } 
            set
            {
                // Accepts null; nothing here requires a context to be present.
                _deploymentcontext = value;
            }
        }

        /// <summary>
        /// Is Redeployment
        /// </summary>
        private bool _isredeploy;

        /// <summary>
        /// Is Redeployment
        /// </summary>
        [DataMember(Name = "IsReDeploy")]
        public bool IsReDeploy 
        { 
            // Defaults to false, so a message without an IsReDeploy element is read as not a
            // redeploy.
            get { return _isredeploy; } 
            set
            {
                _isredeploy = value;
            }
        }

        /// <summary>
        /// EIP NetSlot Device IP Address
        /// </summary>
        private string _connectionipaddress;

        /// <summary>
        /// EIP NetSlot Device IP Address
        /// </summary>
        [DataMember(Name = "ConnectionIpAddress")]
        public string ConnectionIpAddress 
        { 
            // Held as a raw string with no format check, so any text, including empty or null, is
            // carried through to the receiver.
            get { return _connectionipaddress; } 
            set
            {
                _connectionipaddress = value;
            }
        }

        /// <summary>
        /// Start engine after deployment
        /// </summary>
        private bool _startengineafterdeployment;

        /// <summary>
        /// Start engine after deployment
        /// </summary>
        [DataMember(Name = "StartEngineAfterDeployment")]
        public bool StartEngineAfterDeployment 
        { 
            // False by default, including when the element is absent from a received message.
            get { return _startengineafterdeployment; } 
            set
            {
                _startengineafterdeployment = value;
            }
        }

        /// <summary>
        /// List of files selected for Deployment
        /// </summary>
        private List<DeployableFileInfoHolder> _selectedfileslist;

        /// <summary>
        /// List of files selected for Deployment
        /// </summary>
        [DataMember(Name = "SelectedFilesList")]
        public List<DeployableFileInfoHolder> SelectedFilesList 
        { 
            // Not initialized here, so the list is null until assigned and a receiver must tell
            // null apart from an empty selection.
            get { return _selectedfileslist; } 
            set
            {
                _selectedfileslist = value;
            }
        }
        #endregion DataContract Members

        /// <summary>
        /// Overrides the base hook with no work; no field is defaulted or checked before use.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
