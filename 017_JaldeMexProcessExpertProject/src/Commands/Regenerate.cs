using System;
using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Regenerate container command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Regenerate : Command
    {
        /// <summary>
        /// Gets the notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // Target must implement INotifier for the notification to be built.
                INotifier container = (INotifier)Target;
                return new TransientNotification(
                    DisplayName,
                    container.EntityFullPath,
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "{0} {1}", DisplayName, container.EntityType),
                    container.EntityType,
                    true);
            }
        }

        /// <summary>
        /// Determines whether this instance can be executed; or not.
        /// </summary>
        /// <returns>True, if the command can be executed.</returns>
        public override bool CanExecute()
        {
            IReGeneratable container = Target as IReGeneratable;
            string reason;
            // Disabled when the target is not IReGeneratable; the reason is dropped.
            return container != null && container.CanRegenerate(out reason);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Command result.</returns>
        protected override Result ExecuteResult()
        {
            var result = ((IReGeneratable)Target).Regenerate();

            // Analyze errors are audited as a failure, but the result still reports success.
            if (result.CompletedWithAnalyzeErrors)
            {
                SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
            }
            // Success is reported unless Regenerate reported errors.
            result.IsSuccess = !result.CompletedWithErrors;
            return result;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // This text appears in the notification title and message.
            DisplayName = "ReGenerate";
        }
    }
}
