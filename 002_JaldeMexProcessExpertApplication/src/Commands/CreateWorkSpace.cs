/*
 * Creates a workspace under the AssetWorkspaceRoot target by calling its CreateWorkSpace. A
 * notification and audit progress messages surround the call. The new workspace is not returned;
 * the result carries only success.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateWorkSpace : StaticTargetCommand
    {
        public override Result Execute()
        {
                string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "WorkSpace");
                // Uses the root's Identifier where most commands here use FullPath; the cast
                // throws when Target is not an AssetWorkspaceRoot.
                NotificationHelper.SendNotification("Create", ((AssetWorkspaceRoot)Target).Identifier, executingMessage,
                                                    "WorkSpace", false);
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                ((AssetWorkspaceRoot)Target).CreateWorkSpace();

                // Not reached if CreateWorkSpace throws, so no "Completed" is reported in that
                // case.
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");

                return new Result() { IsSuccess = true }; ;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        { }
    }
}
