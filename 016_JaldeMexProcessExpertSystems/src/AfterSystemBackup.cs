using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Message sent after a System backup is done
    /// </summary>
    public class AfterSystemBackup : IMessage
    {
        /// <summary>
        /// The PeSystem that was used for the backup
        /// </summary>
        public string System { get; private set; }

        /// <summary>
        /// Creates a component after system backup message
        /// </summary>
        /// <param name="system">The system name that was used for the backup</param>
        public AfterSystemBackup(string system)
        {
                // The name is stored as given; a null or empty name is not rejected here.
                this.System = system;
        }
    }
}
