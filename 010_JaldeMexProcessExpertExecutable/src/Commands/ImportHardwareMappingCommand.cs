namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Executable.Commands.Arguments;

    /// <summary>
    /// This class is used to import hardware mapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class ImportHardwareMappingCommand : StaticTargetCommand
    {
        /// <summary>
        /// Initializes a new instance of the ImportHardwareMappingCommand class.
        /// </summary>
        public ImportHardwareMappingCommand()
        {
            this.ImportHardwareMappingArgs = new ImportHardwareMappingArgs();
        }

        /// <summary>
        /// Gets or sets the arguments for import hardware mapping.
        /// </summary>
        [DataMember]
        public ImportHardwareMappingArgs ImportHardwareMappingArgs { get; set; }

        /// <summary>
        /// This method executes the import hardware command.
        /// </summary>
        /// <returns> Returns the result of import hardware command.</returns>
        public override Result Execute()
        {
            // All validation and import work is done by the helper; this command only passes it
            // the arguments and the target.
            var helper = new ImportMappingHelper(this.ImportHardwareMappingArgs, this.Target);
            return helper.ImportHardwareMapping();
        }

        /// <summary>
        /// This method is used to validate whether the map hardware can import or not.
        /// </summary>
        /// <returns>Returns true if validation succeeds.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the required variables.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
