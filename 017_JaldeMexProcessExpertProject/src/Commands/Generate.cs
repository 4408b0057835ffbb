using System;
using System.Diagnostics.CodeAnalysis;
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
    /// Generate container command
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Generate.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Generate : Command
    {
        /// <summary>
        /// Gets or sets IsAutoAssignment set to true if the generate command was issued by auto assignment
        /// </summary>
        [DataMember]
        public bool IsAutoAssignment
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // Target must implement INotifier, or building the notification throws.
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
            IGeneratable container = Target as IGeneratable;
            string reason;
            // Disabled when the target is not IGeneratable; the reason text is dropped.
            return container != null && container.CanGenerate(out reason);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Command result.</returns>
        protected override Result ExecuteResult()
        {
            ((IGeneratable)Target).PropagateAutoAssignmentToParent(IsAutoAssignment);
            // PropagateAutoAssignmentToParent runs first so the parent knows the auto-assignment
            // flag before generation starts.
            var result = ((IGeneratable)Target).Generate(true);

            // Analyze errors are audited as a failure, yet the command still reports success
            // below.
            if (result.CompletedWithAnalyzeErrors)
            {
                SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
            }
            // IsSuccess is forced to true whatever Generate returned.
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // DisplayName feeds the notification title and text, e.g. "Generate" plus the entity
            // type.
            DisplayName = "Generate";
        }
    }
}
