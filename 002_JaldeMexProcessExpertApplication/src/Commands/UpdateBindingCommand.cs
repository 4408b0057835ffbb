/*
 * Changes the binding type of interface links chosen by key to the type given in the arguments,
 * reporting each change as a notification under the target's full path. Execute sends one header
 * notification and an In-Progress entry, updates every key that opens to a link, then records
 * Completed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// a command to update the binding type of object's links
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class UpdateBindingCommand : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = "Convert to connector";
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
        /// converts link(s).
        /// </summary>
        /// <returns>result</returns>
        public override Result Execute()
        {
            UpdateBindingCommandArgs args = this.Arguments as UpdateBindingCommandArgs;
            // An empty key list still passes this check, so the header notification and both
            // progress entries are sent with no link changed; null arguments or a null list skip
            // all of that.
            if (args != null && args.InterfaceLinkKeys != null)
            {
                // Empty unless the target is an ApplicationInstance or AssetWorkSpace.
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

                string actionName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Converting", "Link");
                NotificationHelper.SendNotification("Convert link", targetFullName, actionName, "Link");

                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                // The message is chosen once for the whole batch: ConnectorWithContainment gives
                // "Converted to connector", and every other binding type gives "Converted to
                // line".
                string finalResult = args.BindingType == BindingType.ConnectorWithContainment ? "Converted to connector" : "Converted to line";
                foreach (long key in args.InterfaceLinkKeys)
                {
                    InterfaceLink link = SvcExecutionContext.Current.DataProvider.Open<InterfaceLink>(key);
                    // Keys that open to no link are passed over without a notification, so the
                    // number of messages matches the links actually updated.
                    if (link != null)
                    {
                        link.UpdateInterfaceLinkBindingType(args.BindingType);
                        NotificationHelper.SendNotification("Convert link", targetFullName, finalResult, "Link");
                    }
                }

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            // Returns success in every case, including when no link was updated.
            return new Result { IsSuccess = true };
        }
    }
}
