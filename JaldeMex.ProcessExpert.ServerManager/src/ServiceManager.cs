using System.Threading;
using JaldeMex.ProcessExpert.Kernel;

namespace JaldeMex.ProcessExpert.ServerManager.ServerManagerControl
{
    /// <summary>
    /// Starts the system server in this process and keeps the process alive until the server is
    /// stopped.
    /// </summary>
    public static class ServiceManager
    {
        private static readonly ManualResetEvent Stopped = new ManualResetEvent(true);

        /// <summary>
        /// Starts the server kernel as the given user (none: the account the process runs under).
        /// </summary>
        public static void Start(string user)
        {
            Handler.Start(true, true, user);
            Stopped.Reset();
            new Thread(() => Stopped.WaitOne()) { Name = "ServerManager", IsBackground = false }.Start();
        }

        public static void Stop()
        {
            Handler.Stop();
            Stopped.Set();
        }
    }
}
