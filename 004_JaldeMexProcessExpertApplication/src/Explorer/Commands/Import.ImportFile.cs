using System;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    public partial class Import
    {
        /// <summary>
        /// Imports the file uploaded to the server's temp location into the target, as the link
        /// editor's import does: the busy handler runs when the invocation completes, then the
        /// fault handler, the completion and the result handler.
        /// </summary>
        private CommandInvocation ImportFile(string serverFile, Action<Result> faultHandler, Action busyCompleted, Action completed, Action<Result> proceed)
        {
            var workspaceTarget = Target as WorkSpaceViewModel;
            IViewModel target = workspaceTarget != null ? workspaceTarget : CommandTarget;
            var invocation = target.Frame.DomainObjectService.ExecuteCommand(new JaldeMex.ProcessExpert.Application.Commands.ApplicationImport { Target = target.Model, Filepath = serverFile });
            invocation.PostInvocationCompleteHandleBusyStatus(busyCompleted, false);
            invocation.HandleFaults(faultHandler);
            invocation.OnInvocationCompleted(completed);
            invocation.ProceedWith(proceed);
            return invocation;
        }
    }
}
