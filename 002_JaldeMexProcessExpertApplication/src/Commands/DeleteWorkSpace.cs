/*
 * Deletes the workspace given in item from the AssetWorkspaceRoot target. A notification and audit
 * progress messages surround the DeleteWorkSpace call, and plain success is returned.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class DeleteWorkSpace : StaticMultitargetCommand
    {
        /// <summary>
        /// The workspace to delete; it travels with the command as a data member.
        /// </summary>
        [DataMember]
        public AssetWorkSpace item { get; set; }

        public override Result Execute()
        {
                string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "WorkSpace");
                // item is read here, before the deletion, so a null item fails at this point and
                // nothing is deleted.
                NotificationHelper.SendNotification("Delete", item.FullPath, executingMessage,
                                                    "WorkSpace(s)", false);
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                ((AssetWorkspaceRoot)Target).DeleteWorkSpace(item);

                // Reported only after DeleteWorkSpace returns without throwing.
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");

                return new Result() { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        { }
    }
}
