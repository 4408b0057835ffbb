namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.Globalization;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;

    /// <summary>
    /// Close the include project editor.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class CloseIncludeProject : Command
    {
        /// <summary>
        /// Gets the transient notification.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // The invariant culture keeps the notification text the same whatever the server
                // locale.
                return new TransientNotification("Close", string.Empty, string.Format(CultureInfo.InvariantCulture, "Close {0} Editor", "Supervision include Genie"));
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier of project.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        public override void Handle()
        {
            // The domain closes the project identified here. No lookup or validation happens in
            // this command.
            Domain.CloseIncludeProject(this.Identifier);
        }
    }
}
