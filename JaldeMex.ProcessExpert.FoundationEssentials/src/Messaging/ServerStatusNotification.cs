namespace JaldeMex.ProcessExpert.FoundationEssentials.Messaging
{
    /// <summary>
    /// Published on the server's message bus at each stage of its start and stop.
    /// </summary>
    public class ServerStatusNotification : IMessage
    {
        public ServerStatusNotification(ServerStatus status)
        {
            Status = status;
        }

        public ServerStatus Status { get; private set; }
    }
}
