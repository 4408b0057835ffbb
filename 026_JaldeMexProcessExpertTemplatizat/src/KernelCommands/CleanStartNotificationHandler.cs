/*
 * Handles a clean-start notification, subscribed with object as its source, by running the
 * dashboard library import with null arguments, so it takes the prompt-and-folder path. Both
 * parameters are unused, and the command's boolean result is ignored, so a non-empty database
 * leaves only the printed message.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Templatization.KernelCommands
{
    public static class CleanStartNotificationHandler
    {
        [Subscribe(Source = typeof(object), Message = typeof(CleanStartNotification))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "OK here")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serviceHub", Justification = "OK here")]
        public static void ImportLibraries(object serviceHub, CleanStartNotification notification)
        {
            var command = new DashboardImport();
            command.Execute(null);
        }
    }
}
