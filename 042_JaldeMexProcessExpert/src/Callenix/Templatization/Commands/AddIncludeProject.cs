namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Core;

    /// <summary>
    /// Add project to Supervision and saves it on disk with a new unique identifier.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class AddIncludeProject : Command<Content>
    {
        /// <summary>
        /// Gets the transient notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // Fixed label for the add operation, used for the transient notification.
                return new TransientNotification("Add", string.Empty, "Add Supervision include");
            }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Handle this instance.
        /// </summary>
        /// <returns>The added supervision project content.</returns>
        public override Content Handle()
        {
            // Both path and identifier pass straight to the domain, which returns the content of
            // the added project. This command does not check for empty or duplicate values.
            return Domain.AddIncludeProject(this.Path, this.Identifier);
        }
    }   
}
