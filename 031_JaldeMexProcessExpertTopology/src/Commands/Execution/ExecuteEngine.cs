using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// Starts or stops the given Execution Service.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class ExecuteEngine : UserCommand
    {
        /// <summary>
        /// Gets or sets the execution context.
        /// </summary>
        /// <value>
        /// The execution context.
        /// </value>
        [DataMember]
        public ExecutionContext ExecutionContext { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }
        
        /// <summary>
        /// Gets or sets the engine execution.
        /// </summary>
        /// <value>
        /// The engine execution.
        /// </value>
        [DataMember]
        public EngineStatus EngineExecution { get; set; }

        /// <summary>
        /// To decided whether to enable the command handler for execution
        /// </summary>
        /// <returns>Always true</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Command Handler to handle Start or Stop
        /// </summary>
        /// <returns>Task to be executed</returns>
        public override Result Execute()
        {
            IEngine engine = Target as IEngine;
            // Any status other than Stop is worded as a start, even though only Start and Stop are
            // handled below.
            string messageToSend = this.EngineExecution == EngineStatus.Stop ? "Engine [{0}] is stopped" : "Engine [{0}] is started";
            // The format text matches Constants.ServerCommunicationService in wording; both {0}
            // take the whole message, e.g. "Last Engine [{0}] is stopped operation was ...".
            string failureMessage = string.Format(CultureInfo.InvariantCulture, "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation again", messageToSend);
            // A failure record is written before the operation, so if the server dies midway the
            // record remains and the crash message can be shown later.
            long auditInfoId = DeploymentFailureLoggerHelper.SetDeploymentFailure(engine, messageToSend, failureMessage);
            string entityToBeLocked = ((BaseEntity)engine).EntityType;
            try
            {
                // For any status other than Stop or Start nothing is sent to the controller, yet
                // success is still returned.
                switch (this.EngineExecution)
                {
                    case EngineStatus.Stop:
                        NotificationHelper.SendNotification("Stop", engine.Identifier, string.Empty, entityToBeLocked, false);
                        this.ExecutionContext.ExecutionService.StopEngine(this.IPAddress);
                        SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                        break;
                    case EngineStatus.Start:
                        NotificationHelper.SendNotification("Start", engine.Identifier, string.Empty, entityToBeLocked, false);
                        this.ExecutionContext.ExecutionService.StartEngine(this.IPAddress);
                        SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                        break;
                }

                return new Result { IsSuccess = true };
            }
            finally
            {
                // Runs on success and on exception, so the crash marker remains only when the
                // process ends before this point.
                DeploymentFailureLoggerHelper.ResetDeploymentFailure(auditInfoId, engine);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // Takes the first recorded context only; any further contexts for the same engine are
            // ignored.
            this.ExecutionContext = DeploymentBroker.Instance.GetExecutionContexts(Target as IEngine).FirstOrDefault();
            //// if not available then the target itself is deployed
            if (this.ExecutionContext == null)
            {
                // With no recorded context, the target engine itself is treated as the deployed
                // unit.
                this.ExecutionContext = new ExecutionContext
                {
                    Engine = (IEngine)Target
                };
            }
        }
    }
}
