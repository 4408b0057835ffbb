using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Utility class for Transaction
    /// </summary>
    public class TransactionRecord : Disposable
    {   
        /// <summary>
        /// Gets or sets a value indicating whether transaction completed successfully
        /// </summary>
        public bool Complete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether transaction completed with warnings.
        /// </summary>
        public bool CompleteWithWarnings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionRecord"/> class
        /// </summary>
        /// <param name="action">The action</param>
        /// <param name="entity">Entity on which transaction operation is to be performed</param>
        /// <param name="message">The message</param>
        /// <param name="entityType">The entity type</param>
        /// <param name="longOperation">Long operation flag maintained for back compatibility, no impact(Obsolete)</param>
        /// <param name="isPersistent">Kept for the callers that pass it; the record is kept the same way</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public TransactionRecord(string action, string entity, string message, string entityType, bool longOperation = false, bool isPersistent = true)
        {           
            // Creating the object sends the notification and records "In-Progress". Set Complete
            // or CompleteWithWarnings before disposing.
            NotificationHelper.SendNotification(action, entity, message, entityType, longOperation);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
        }

        /// <summary>
        /// Responsible to perform dispose operation
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> the object is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Warnings take precedence over Complete. If neither is set, the record is "Not
            // successful". The disposing flag is ignored, so a finalizer call would also write the
            // audit.
            if (this.CompleteWithWarnings)
            {
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
            else
            {
                SvcExecutionContext.Current.AuditProvider.Progress(this.Complete ? "Completed" : "Not successful");
            }
        }
    }
}
