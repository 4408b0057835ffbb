namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.IO;

    using JaldeMex.ProcessExpert.Core.Audit;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

    using Helper = JaldeMex.ProcessExpert.Core.Helper;
    using System.Runtime.Serialization;
    #endregion

    /// <summary>
    /// Provides a command to export all audit log files of the target object.
    /// </summary>
    ///
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AuditExport : StaticTargetCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the start date and time to filter the notifications.
        /// </summary>
        ///
        /// <value>
        /// The start date time.
        /// </value>
        ///
        [DataMember]
        public DateTime StartDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end date and time to filter the notifications.
        /// </summary>
        ///
        /// <value>
        /// The end date time.
        /// </value>
        ///
        [DataMember]
        public DateTime EndDateTime
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Executes the command and returns the result.
        /// </summary>
        ///
        /// <returns>
        /// The outcome of logic executing within the command.
        /// </returns>
        ///
        public override Result Execute()
        {
            // Only the random name goes back to the caller; the file itself is written under the
            // temporary folder, so a client fetches it by name alone.
            string fileName = Path.GetRandomFileName();

            string filePath = Path.Combine(Folders.Temporary, fileName);

            string notificationMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Export", "Notifications");

            // The record wraps the whole export; if Export throws, Complete stays false when the
            // record is disposed.
            using (Helper.TransactionRecord auditRecord = new Helper.TransactionRecord("Export",
                                                                               string.Empty,
                                                                               notificationMessage,
                                                                               "Notifications",false))
            {
                //Create the file to export the logs
                int exportCount = ExportToFile.Export(filePath, StartDateTime, EndDateTime);

                // The range is formatted with the invariant culture, so the message reads the same
                // whatever the server locale.
                notificationMessage = string.Format(CultureInfo.InvariantCulture, "{0} is exported ({1} records between {2}...{3})", "Notifications", exportCount, StartDateTime, EndDateTime);

                NotificationHelper.SendNotification("Export", string.Empty, notificationMessage, "Notifications", false);

                // Set last, so only a run that reached the notification counts as complete.
                auditRecord.Complete = true;
            }

            return new ResultObject<string>
            {
                Result = fileName,
                IsSuccess = true
            };
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        ///
        /// <returns>
        /// true if the command can be executed
        /// </returns>
        ///
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled/ShowReasonForDisability.
        /// </summary>
        ///
        public override void Initialize()
        {
        }
        #endregion
    }
}
