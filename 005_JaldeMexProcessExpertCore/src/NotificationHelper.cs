using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Send notification message to UI
    /// </summary>
    public static class NotificationHelper
    {
        /// <summary>
        /// Helper that manages the logging of property modification into auditlog.
        /// Visually only the <paramref name="identifier"/> will be displayed.
        /// The <paramref name="fullPath"/> is added for additional information but it is not displayed, only logged.
        /// 
        /// With this function no attribute can be associated for the log.
        ///  
        /// </summary>
        /// <param name="action">Action that occurs on the entity.</param>
        /// <param name="oldValue">the old value of the property</param>
        /// <param name="newValue">the new value of the modified property</param>
        /// <param name="fullPath">
        /// the evaluated path of the modified property that the user doesn't see.
        /// this value will be attached to the entry of the log
        /// </param>
        /// <param name="identifier">the message that will be logged in the audit log.</param>
        public static void SendPropertyChangeNotification(string action, string oldValue, string newValue, string fullPath, string identifier)
        {
            // Blank, whitespace-only or null values are logged as "undefined", so the message
            // never shows an empty "from  to" pair.
            oldValue = string.IsNullOrWhiteSpace(oldValue) ? "undefined" : oldValue;
            newValue = string.IsNullOrWhiteSpace(newValue) ? "undefined" : newValue;

            // Invariant culture keeps the audit text identical whatever the server locale is.
            // Example: "Pump (Set) is updated from 3 to undefined".
            string message = string.Format(
                CultureInfo.InvariantCulture,
                "{0} ({1}) is updated from {2} to {3}",
                identifier,
                action,
                oldValue,
                newValue);

            // The action is always "Update" here, whatever action string the caller passed; that
            // string only appears inside the message text.
            SendNotification("Update", fullPath, message);
        }

        /// <summary>
        /// Helper that manages the logging of property modification into auditlog with attribute.
        /// The message will contains the identifier and the attribute and the actiondata's entity will be used for the behavior
        /// (rendering the message dynamically if it is not localized).
        /// </summary>
        /// <param name="actionData">the DTO that contains all the required and extensible logging information.</param>
        /// <param name="identifier">The identifier of the message.</param>
        public static void SendPropertyChangeNotificationWithAttribute(ActionData actionData, string identifier)
        {
            // These normalizations write back into the caller's ActionData, so the caller sees
            // "undefined" afterwards in place of empty values.
            actionData.OldValue = string.IsNullOrWhiteSpace(actionData.OldValue) ? "undefined" : actionData.OldValue;
            actionData.NewValue = string.IsNullOrWhiteSpace(actionData.NewValue) ? "undefined" : actionData.NewValue;
            // Any Action the caller had set is overwritten with "Update".
            actionData.Action = "Update";

            // Do not keep old value to maintain the compatibility with current expected layout of audit
            actionData.Message = string.Format(
               CultureInfo.InvariantCulture,
               "{0} ({1}) is updated",
                identifier,
                actionData.Attribute);

            SvcExecutionContext.Current.AuditProvider.Record(actionData);
        }

        /// <summary>
        /// Helper that manages the logging of property modification into auditlog with attribute.
        /// The message will contains the identifier and the attribute 
        /// and the actiondata's entity will be used for the behavior (rendering the message dynamically if it is not localized).
        /// inidcate the logging of update action failed
        /// </summary>
        /// <param name="actionData">the DTO that contains all the required and extensible logging information.</param>
        /// <param name="identifier">the attribute name (to know what is the problem).</param>
        /// <param name="errorMsg">The updated failed reason.</param>
        public static void SendPropertyFailedNotificationWithAttribute(ActionData actionData, string identifier, string errorMsg)
        {
            // Same normalization as the success variant, so failed and successful entries carry
            // the same value layout.
            actionData.OldValue = string.IsNullOrWhiteSpace(actionData.OldValue) ? "undefined" : actionData.OldValue;
            actionData.NewValue = string.IsNullOrWhiteSpace(actionData.NewValue) ? "undefined" : actionData.NewValue;
            actionData.Action = "Update";

            // To precise that UPDATE has failed with the reason.
            actionData.Message = string.Format(
               CultureInfo.InvariantCulture,           
               "{0} ({1}) is  not updated - {2}",
                identifier,
                actionData.Attribute,
                errorMsg);

            SvcExecutionContext.Current.AuditProvider.Record(actionData);
        }

        /// <summary>
        /// Helper to reduce 
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="fullPath">The entity path in the tree hiearchy.</param>
        /// <param name="message">The message.</param>
        public static void SendNotification(string action, string fullPath, string message)
        {
            // The attribute slot is empty because this overload has no attribute to record.
            SvcExecutionContext.Current.AuditProvider.Record(action, fullPath, string.Empty, message);
        }

        /// <summary>
        /// Sends the notification.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="message">The message.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="longOperation">if set to <c>true</c> [long operation].</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public static void SendNotification(string action, string entity, string message, string entityType, bool longOperation = false)
        {
            // Only these fields are set; old and new values stay at their defaults on this entry.
            ActionData actData = new ActionData
                                     {
                                         Action = action,
                                         Entity = entity,
                                         EntityType = entityType,
                                         Message = message,
                                         LongOperation = longOperation
                                     };

            SvcExecutionContext.Current.AuditProvider.Record(actData);
        }

        /// <summary>
        /// Helper that manages the logging of property modification into auditlog with specified attribute.
        /// </summary>
        /// <param name="attribute">The attribute which is updated.</param>
        /// <param name="oldValue">the old value of the property</param>
        /// <param name="newValue">the new value of the modified property</param>
        /// <param name="fullPath">
        /// the evaluated path of the modified property that the user doesn't see.
        /// this value will be attached to the entry of the log
        /// </param>
        /// <param name="identifier">the message that will be logged in the audit log.</param>
        public static void SendPropertyChangeNotificationWithAttribute(string attribute, string oldValue, string newValue, string fullPath, string identifier)
        {
            oldValue = string.IsNullOrWhiteSpace(oldValue) ? "undefined" : oldValue;
            newValue = string.IsNullOrWhiteSpace(newValue) ? "undefined" : newValue;
            
            // Unlike the ActionData overload, this one keeps the old and new values in the message
            // and passes the format and arguments to Record without formatting them first.
            SvcExecutionContext.Current.AuditProvider.Record("Update", fullPath, attribute, "{0} ({1}) is updated from {2} to {3}", identifier, attribute, oldValue, newValue);
        }

        /// <summary>
        /// Sends the completion status.
        /// </summary>
        /// <param name="state">The state.</param>
        public static void SendCompletionStatus(TrailState state)
        {
            SendCompletionStatus(state, true);
        }

        /// <summary>
        /// Sends the completion status.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="ui">if set to <c>true</c> the message shall be sent to the remote UI.</param>
        public static void SendCompletionStatus(TrailState state, bool ui)
        {
            // The waiting-for-UI notice is recorded before the final status, so it comes earlier
            // in the audit trail.
            if (ui)
            {
                SendWaitingForUi();
            }

            // States other than the three handled here record nothing apart from the optional
            // waiting notice.
            switch (state)
            {
                case TrailState.Completed:
                    SvcExecutionContext.Current.AuditProvider.Success("Completed");
                    break;
                case TrailState.CompletedWithWarnings:
                    SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                    break;
                case TrailState.Failed:
                    SvcExecutionContext.Current.AuditProvider.Failed("Failed");
                    break;
            }
        }

        /// <summary>
        /// Sends the waiting for U.
        /// </summary>
        public static void SendWaitingForUi()
        {
            // Reuses the action of the root audit entry, so the notice is grouped under the
            // operation that is currently running.
            SendWaitingForUi(SvcExecutionContext.Current.AuditProvider.RootData.Action);
        }

        /// <summary>
        /// Sends the waiting for U.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void SendWaitingForUi(string action)
        {
            SendNotification(action, string.Empty, "Waiting for UI refresh...", string.Empty);
        }

        /// <summary>
        /// Sends the progress.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="arguments">The arguments.</param>
        public static void SendProgress(string format, params object[] arguments)
        {
            // Formatting is left to the audit provider, so the arguments must match the
            // placeholders in the format string.
            SvcExecutionContext.Current.AuditProvider.Progress(format, arguments);
        }
    }
}
