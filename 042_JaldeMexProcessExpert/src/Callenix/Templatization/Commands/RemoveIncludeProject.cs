namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Core;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Repository;

    /// <summary>
    /// Removes the supervision include project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class RemoveIncludeProject : Command
    {
        /// <summary>
        /// Gets the transient notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                return new TransientNotification("Remove", string.Empty, "Remove Supervision include");
            }
        }

        /// <summary>
        /// Gets or sets the supervision include project to be removed.
        /// </summary>
        /// <value>
        /// The supervision include project to be removed.
        /// </value>
        [DataMember]
        public Content Content { get; set; }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // Removal is refused while the project is in use, and the base conditions still apply.
            return base.CanExecute() && !Domain.IsIncludeProjectUsed(this.Content);
        }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        public override void Handle()
        {
            // The false argument is fixed for every removal from this command.
            Domain.RemoveIncludeProject(this.Content, false);
        }
    }   
}
