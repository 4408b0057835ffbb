namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.Globalization;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;

    /// <summary>
    /// Open include project editor.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class OpenIncludeProject : Command
    {
        /// <summary>
        /// Gets the transient notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // The action name depends on the flag. For example, IsNewInclude true gives
                // "Create" and false gives "Edit". The title is the same in both cases.
                var notification = this.IsNewInclude ? "Create" : "Edit";
                return new TransientNotification(notification, string.Empty, string.Format(CultureInfo.InvariantCulture, "Open {0} Editor", "Supervision include Genie"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new include.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new include; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsNewInclude { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of project.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the include library name.
        /// </summary>
        [DataMember]
        public string LibraryName { get; set; }

        /// <summary>
        /// Gets or sets the genie name.
        /// </summary>
        [DataMember]
        public string GenieName { get; set; }

        /// <summary>
        /// Executes.
        /// </summary>
        /// <returns>The result of the command execution.</returns>
        protected override Result ExecuteResult()
        {
            // This overrides ExecuteResult rather than Handle, so the domain's Result is returned
            // to the client as is.
            return Domain.OpenIncludeProject(this.Identifier, this.LibraryName, this.GenieName, this.IsNewInclude);
        }
    }
}
