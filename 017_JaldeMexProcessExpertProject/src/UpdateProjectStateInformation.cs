namespace JaldeMex.ProcessExpert.Project
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

    /// <summary>
    /// Represents the message for updating the project state.
    /// </summary>
    public class UpdateProjectStateInformation : IMessage
    {
        /// <summary>
        /// Gets or sets project entity.
        /// </summary>
        public object Entity { get; set; }

    }
}
