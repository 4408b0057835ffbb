/*
 * Asks the Supervision software for its active project name through a tool slot and returns it as
 * a string result. Execute sends a notification and marks the audit as in progress, obtains a new
 * slot from VjcToolConnector, runs GetActiveProject on it and releases any slot it obtained in
 * finally. ResourceException, ResourceExecuteException and InvalidOperationException each mark the
 * audit failed and are rethrown with one fixed message.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command for getting active project name
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class GetCitectActiveProjectCommand : StaticTargetCommand
    {
        /// <summary>
        /// Executes if can execute command returns true.
        /// </summary>
        /// <returns>true if command is enabled; otherwise false.</returns>
        public override bool CanExecute()
        {
            // No precondition is checked here; failures surface as exceptions from Execute
            // instead.
            return true;
        }

        /// <summary>
        /// Gets the active project from Citect software.
        /// </summary>
        /// <returns>instance of Result.</returns>
        public override Result Execute()
        {
            string activeProject = string.Empty;
            // Declared before the try so finally can release it; it stays null if TryGetNewSlot
            // throws, and finally then skips Release.
            ToolSlot slot = null;
            try
            {
                NotificationHelper.SendNotification("Run Supervision Client", null, "Run Supervision Client");
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                slot = VjcToolConnector.TryGetNewSlot(true, false, false);
                var commandResult = slot.Execute(new GetActiveProject()) as GetActiveProjectResult;
                activeProject = commandResult.ActiveProjectName;
            }
            catch (ResourceException)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                // The caught exception is not passed on as an inner exception, so callers see only
                // this message.
                throw new ResourceException("The Supervision runtime cannot be launched because an instance of the Supervision software is already running.");
            }
            catch (ResourceExecuteException)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw new ResourceExecuteException("The Supervision runtime cannot be launched because an instance of the Supervision software is already running.");
            }
            catch (System.InvalidOperationException)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                // An InvalidOperationException reaches callers as a ResourceException, so they
                // handle only the two resource exception types.
                throw new ResourceException("The Supervision runtime cannot be launched because an instance of the Supervision software is already running.");
            }
            finally
            {
                if (slot != null)
                {
                    slot.Release();
                }
            }
            // Reached only when no exception escaped the try, so Completed is never logged after a
            // failure.
            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            // The name is carried in ResultObject<string>.Result for the caller to read.
            return new ResultObject<string>()
            {
                Result = activeProject,
                IsSuccess = true
            };
        }

        /// <summary>
        /// Base Implementation not required
        /// </summary>
        public override void Initialize()
        {
            // Base Implementation not required
        }
    }
}
