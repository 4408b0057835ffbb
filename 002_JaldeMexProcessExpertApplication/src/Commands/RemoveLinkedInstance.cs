/*
 * Deletes interface links by key for an instance or asset workspace target, sending a header
 * notification, one notification per deleted link, and progress audit entries. Execute resolves
 * the target's full path once and reuses it for every notification; keys that open to no link are
 * skipped without a message.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// a command to Delete object's links
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class RemoveLinkedInstance : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
            this.Trigger = CommandTriggers.PostDelete;
            this.DisplayName = "Remove Linked Instance";
            this.AdditionalInfo = "Remove Linked Instance";
        }

        /// <summary>
        /// checks whether command is executable.
        /// </summary>
        /// <returns>boolean value</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// deletes link(s).
        /// </summary>
        /// <returns>result</returns>
        public override Result Execute()
        {
            RemoveLinkArgs args = this.Arguments as RemoveLinkArgs;
            // With no arguments or an empty key list, nothing is deleted, notified or audited, yet
            // the method still returns success.
            if (args != null && args.LinkKeys.Count > 0)
            {
                // Stays empty when the target is neither an ApplicationInstance nor an
                // AssetWorkSpace, and the notifications are then sent with an empty path.
                var targetFullName = string.Empty;
                ApplicationInstance instance = this.Target as ApplicationInstance;
                if (instance != null)
                {
                    targetFullName = instance.FullPath;
                }
                else
                {
                    AssetWorkSpace workSpace = this.Target as AssetWorkSpace;
                    if (workSpace != null)
                    {
                        targetFullName = workSpace.FullPath;
                    }
                }

                string actionName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", "Delete", "Link");
                NotificationHelper.SendNotification("Delete Link", targetFullName, actionName, "Instance");

                // Progress moves to In-Progress before the loop and to Completed after it, whether
                // or not any key opened to a link.
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                foreach (long key in args.LinkKeys)
                {
                    // A null here means no link was found for the key; for example, with keys 5
                    // and 9 where only 9 opens, one link is deleted and one per-link notification
                    // is sent.
                    InterfaceLink link = SvcExecutionContext.Current.DataProvider.Open<InterfaceLink>(key);
                    if (link == null)
                    {
                        continue;
                    }

                    Instantiation.Domain.DeleteInterfaceLink(link);

                    // A key that opens to null is skipped above, so the property reads here see a link.
                    string notificationData = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Link is deleted between {0}[{1}] and {2}[{3}]", link.SourceInstance.Identifier, link.SourceInterface.Identifier, link.DestinationInstance.Identifier, link.DestinationInterface.Identifier);
                    NotificationHelper.SendNotification("Delete Link", targetFullName, notificationData, "Instance");
                }

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            // Success is reported regardless of how many keys were skipped.
            return new Result { IsSuccess = true };
        }
    }
}
