/*
 * Serializable user command that either deploys an engine's built project or redeploys the last
 * one, depending on IsReDeploy. Before any work it registers a deployment failure through
 * DeploymentFailureLoggerHelper, and a finally block resets it by the returned id whatever the
 * outcome. The redeploy path records an audit action and a Started progress, then calls ReDeploy.
 * The deploy path view-locks the engine, runs the deployable's prerequisite action and passes the
 * selected files to Deploy. Both paths report Completed on success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Deploy.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class Deploy : UserCommand
    {
        [DataMember]
        public DeploymentContext DeploymentContext { get; set; }

        [DataMember]
        public bool IsReDeploy { get; set; }

        [DataMember]
        public string ConnectionIpAddress { get; set; }

        [DataMember]
        public bool StartEngineAfterDeployment { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<DeployableFileInfoHolder> SelectedFilesList { get; set; }

        public override Result Execute()
        {
            string commandName = IsReDeploy ? "Re-Deploy Last Project" : "Deploy Built Project";
            // For a redeploy, the {0} placeholder is filled twice, giving "Last Re-Deploy Last
            // Project operation was unsuccessful due to server crash. Please do the Re-Deploy Last
            // Project operation again".
            long loggerId = DeploymentFailureLoggerHelper.SetDeploymentFailure(DeploymentContext.Engine, commandName, String.Format(CultureInfo.InvariantCulture, "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation again", commandName));
            // The engine must derive from BaseEntity for this cast to succeed.
            string entityType = ((BaseEntity)DeploymentContext.Engine).EntityType;
            try
            {
                if (IsReDeploy)
                {
                    SvcExecutionContext.Current.AuditProvider.Record(new ActionData() { Action = "Re-Deploy Last Project", Entity = DeploymentContext.Engine.Identifier, Message = String.Empty, EntityType = entityType });
                    SvcExecutionContext.Current.AuditProvider.Progress("Started");
                    DeploymentContext.DeploymentService.ReDeploy(ConnectionIpAddress, StartEngineAfterDeployment);
                }
                else
                {
                    // The engine is view-locked with the purpose Deployment before the
                    // prerequisite action and the deployment run.
                    IDeployable deployable = DeploymentContext.Deployable;
                    ((Entity)DeploymentContext.Engine).LockForViewingWithinTransactionScope(DeploymentContext.Engine.Identifier, "Deployment");
                    deployable.PrerequisiteActionOnDeployable(this.DeploymentContext.Engine.Identifier, entityType);
                    // The third constructor argument is passed as null, and the selected files are
                    // added in a separate call afterwards.
                    var deploymentInformation = new DeploymentInformationHolder(this.ConnectionIpAddress, this.StartEngineAfterDeployment, null);
                    deploymentInformation.UpdateSelectedFileInformation(this.SelectedFilesList);
                    DeploymentContext.DeploymentService.Deploy(deployable, deploymentInformation);
                }

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                return new Result { IsSuccess = true };
            }
            catch (ConcurrentUsageException)
            {
                // Only a concurrent-usage failure marks the audit as not successful and failed.
                // The bare throw keeps the original stack, and any other exception propagates
                // without these audit calls.
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw;
            }
            finally
            {
                DeploymentFailureLoggerHelper.ResetDeploymentFailure(loggerId, DeploymentContext.Engine);
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            // The display name is the deploy label even when IsReDeploy is true.
            DisplayName = "Deploy Built Project";
        }
    }
}
