namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Executable.Commands.Arguments;
    using Core;
    using Core.Helper;
    using System.Globalization;

    /// <summary>
    /// This class is used to export hardware mapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class ExportHardwareMappingCommand : StaticTargetCommand
    {
        /// <summary>
        /// Initializes a new instance of the ExportHardwareMappingCommand class.
        /// </summary>
        public ExportHardwareMappingCommand()
        {
            this.ExportHardwareMappingArgs = new ExportHardwareMappingArgs();
        }

        /// <summary>
        /// Gets or sets the export hardware mapping arguments.
        /// </summary>
        [DataMember]
        public ExportHardwareMappingArgs ExportHardwareMappingArgs { get; set; }

        /// <summary>
        /// This method is used to validate whether the map hardware can export or not.
        /// </summary>
        /// <returns>Returns true if given validation succeeds.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// This method executes the export hardware command.
        /// </summary>
        /// <returns>Returns the result of the export hardware operation.</returns>
        public override Result Execute()
        {
            // The identifiers from the arguments form the entity path
            // "<project>\Executables\<executable>" used by the record and both notifications.
            var executableId = this.ExportHardwareMappingArgs.ExecutableId;
            var projectIdentifier = this.ExportHardwareMappingArgs.ProjectIdentifier;
            // CsvFilePath must hold at least two entries; index 0 and index 1 are each reported in
            // their own notification.
            var csvFiles = this.ExportHardwareMappingArgs.CsvFilePath;
            // The transaction record is disposed at the end of the using block; Complete is set
            // only after both notifications have been sent.
            using (var record = new TransactionRecord(
                "Map Hardware", 
                projectIdentifier + "\\Executables\\" + executableId,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Export", "Map Hardware"),
                "ControlExecutable"))
            {
                    // This command performs no file writing itself; it only reports the export
                    // paths it was given.
                    NotificationHelper.SendNotification(
                        "Export",
                        projectIdentifier + "\\Executables\\" + executableId,
                        string.Format(CultureInfo.InvariantCulture, "Hardware mapping is exported to {0}", csvFiles[0]),
                        "ControlExecutable");

                    NotificationHelper.SendNotification(
                        "Export",
                        projectIdentifier + "\\Executables\\" + executableId,
                        string.Format(CultureInfo.InvariantCulture, "Hardware mapping is exported to {0}", csvFiles[1]),
                        "ControlExecutable");

                    // If either notification throws, this line is never reached and the record is
                    // disposed with Complete still false.
                    record.Complete = true;
            }

            return new Result { IsSuccess = true };
        }
    }
}
