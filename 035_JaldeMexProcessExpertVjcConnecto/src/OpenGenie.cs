namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    using FoundationUtils;
    using Tools;

    /// <summary>
    /// Open a Genie in "Edited from instance" or "Created for instance" mode.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class OpenGenie : RefineBase
    {
        /// <summary>
        /// Gets or sets the Library name.
        /// </summary>
        [DataMember]
        public string? LibrayName { get; set; }

        /// <summary>
        /// Gets or sets the name of the Genie.
        /// </summary>
        [DataMember]
        public string? GenieName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a new Genie is created.
        /// </summary>
        [DataMember]
        public bool IsForGenieCreation { get; set; }

        /// <summary>
        /// Processes the projects.
        /// </summary>
        /// <param name="vjcProject">The project.</param>
        /// <param name="timer">timer.</param>
        protected override void ProcessProject(VjcProject vjcProject, StopwatchLogger? timer)
        {
            // Creation ignores GenieName and Includes; only the library name and the project name
            // are passed on.
            if (IsForGenieCreation)
            {
                // LibrayName is asserted non-null here, so a missing library name reaches the
                // editor as null.
                VjcSession.Installed.CreateGenie(vjcProject.Name, LibrayName!);
            }
            else
            {
                // The last argument is true when at least one include is present; Includes must
                // not be null or this throws.
                VjcSession.Installed.OpenGenie(vjcProject.Name, LibrayName!, GenieName!, Includes!.Any());
            }
        }

        /// <summary>
        /// Configure window position
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void ConfigureWindowsPosition()
        {
            // Both flags are false: toolboxes are placed at x 0 with no menu offset, and no
            // project upgrade is run.
            VmCommandsHelper.ConfigureWindowsPosition(Connector!, false, false);
        }
    }
}
