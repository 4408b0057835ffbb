/*
 * Cleans up an ApplicationFolder target through its CleanupFolder method. Before the work it sends
 * a client notification and reports "In-Progress" to the audit provider, and after the work it
 * reports "Completed".
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Instantiation;
using System.Runtime.Serialization;
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Serialized as a data contract, and it needs no arguments beyond its Target.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CleanupFolder : StaticTargetCommand
    {

        #region Constructors

        #endregion

        #region Methods

        public override void Initialize()
        { }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Cleans up the target folder
        /// </summary>
        /// <returns>instance of 'Result' type</returns>
        public override Result Execute()
        {
            Result result = new Result();

            // The direct cast throws InvalidCastException when Target is not an ApplicationFolder,
            // before any notification is sent.
            ApplicationFolder actualObject = (ApplicationFolder)Target;

            // Produces the text "Cleanup Folder".
            string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Cleanup", "Folder");
            NotificationHelper.SendNotification("Cleanup", actualObject.FullPath, executingMessage, "Folder", false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            // If this throws, "Completed" is never reported and the exception leaves Execute.
            actualObject.CleanupFolder();

            result.IsSuccess = true;

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");

            return result;
        }

        #endregion

    }
}
