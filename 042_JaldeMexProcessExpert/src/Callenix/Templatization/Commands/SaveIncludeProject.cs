namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Repository;

    /// <summary>
    /// Saves the supervision include project to disk.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class SaveIncludeProject : Command<Content>
    {
        /// <summary>
        /// Gets the transient notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // Fixed label for the save operation, used for the transient notification.
                return new TransientNotification("Save", string.Empty, "Save Supervision include");
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns>The saved supervision project content.</returns>
        public override Content Handle()
        {
            // The version and description are passed as raw strings. Any parsing or validation
            // belongs to the domain, and the returned content reflects the saved state.
            return Domain.SaveIncludeProject(this.Identifier, this.Version, this.Description);
        }
    }   
}
