namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public partial class AuditProvider
    {
        private bool? queueNotifications;

        /// <summary>
        /// Whether the job's entries wait for its commit (null, true) or go to the trail now (false):
        /// turning queuing off writes the entries that wait.
        /// </summary>
        public bool? QueueNotifications
        {
            get
            {
                return this.queueNotifications;
            }

            set
            {
                this.queueNotifications = value;
                if (value == false)
                {
                    this.Flush();
                }
            }
        }
    }
}
