using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using JaldeMex.ProcessExpert.Branding;


namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Handles the HostAgent process
    /// </summary>
    public class HostAgentHandler
    {
        /// <summary>
        /// Name of the mutex held by the client that manages the host agent; other clients test for
        /// it to see whether one already manages it.
        /// </summary>
        private const string ClientHandlerSingleInstance = "0B64D81A-1DDF-4B8C-A7D8-1D56E9A4B6DE";
        private bool managed;
        private string path;
        private Mutex singleInstance;
        private Mutex mutex;

        /// <summary>
        /// Checks if the server manager service is running.
        /// </summary>
        /// <returns>if the server manager service is running</returns>
        public bool IsServiceRunning()
        {
            // Stays false when the service is not installed, so a missing service counts as not
            // running.
            bool isRunning = false;
            try
            {
                //We should check for the running server manager service
                using (ServiceController sc = new ServiceController())
                {
                    sc.ServiceName = "SE-ServerManager-EcoStruxureProcessExpert";
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        isRunning = true;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                //An exception is thrown if the service is not installed
            }

            return isRunning;
        }

        /// <summary>
        /// Handles the initialization of the HostAgent process.
        /// If the process is not running, it will start a new one.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public bool Initialize(bool isRequestFromOC)
        {
            bool restarted = false;
            // The configured path is resolved against the application base directory, so a
            // relative setting works from any working directory.
            path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                 ClientContext.Instance.Host.Configuration.GetParameterValue(
                                                     "hostagent", "Path")));
            //The Lite packaging always handles the host agent process itself.
            bool hostAgentCofigInManagedMode = BrandingResourceMapper.IsInstalledProductLite 
                || ClientContext.Instance.Host.Configuration.GetParameterValue("hostagent", "Managed").Equals("on", StringComparison.OrdinalIgnoreCase);
            // Checked before this instance creates its own mutex, so true means another local
            // client already manages the host agent.
            bool localClient = InstanceRunning(ClientHandlerSingleInstance);
            // A web client counts only when no local client is managing the host agent.
            bool webClient = InstanceRunning("CED98D62-DDBB-423D-B409-ABC48F4165FC") && !localClient;
            bool windowsService = InstanceRunning(@"Global\DE7640BD-DD76-4318-920C-FA8AF515E4A3");
            if (!windowsService)
            {
                //if the host agent process not running try to check for our service
                windowsService = IsServiceRunning();
            }

            // The client manages the host agent only when configured to and when neither a service
            // nor a web client already runs it.
            managed = hostAgentCofigInManagedMode && !windowsService && !webClient;
            if (managed)
            {
                Process process = Process.GetProcessesByName("HostAgent").FirstOrDefault();
                // Holding this mutex marks this client as a manager for other clients that start
                // later.
                singleInstance = new Mutex(false, ClientHandlerSingleInstance);
                // Another client claims to manage the host agent but no process exists, so
                // starting a second one here is refused.
                if (localClient && process == null)
                {
                    throw new InvalidOperationException("There is already a client handling hostagent but hostagent is not running");
                }

                if (process == null)
                {
                    string requestFromOC = string.Empty;
                    if (isRequestFromOC)
                    {
                        requestFromOC = "RequestFromOC";
                    }
                    process = Process.Start(new ProcessStartInfo { FileName = path, Arguments = requestFromOC });
                    // Polls for up to 60 seconds, once per second, until a process named HostAgent
                    // appears.
                    Process hostAgentProcess = Process.GetProcessesByName("HostAgent").FirstOrDefault();
                    // wait for the process in case is initializing
                    for (int i = 0; hostAgentProcess == null && i < 60; hostAgentProcess = Process.GetProcessesByName("HostAgent").FirstOrDefault())
                    {
                        i++;
                        Thread.Sleep(1000);
                    }

                    // wait for the event signaled by host agent when the host is completely initializated
                    using (EventWaitHandle ready = new EventWaitHandle(false, EventResetMode.ManualReset, "9B941514-88A0-40F5-AB15-A3EA26B08902"))
                    {
                        while (!ready.WaitOne(1000) && process != null && !process.HasExited)
                        {
                        }
                    }

                    // Checked after the wait so a process that exited during startup is reported
                    // as a failure.
                    if (process == null || process.HasExited)
                    {
                        throw new InvalidOperationException("Unable to start hostagent");
                    }

                    restarted = true;
                }

                // shared mutex for communicate with the hostagent
                string id = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
                string mutexName = "HostAgentMutex" + id;
                mutex = new Mutex(true, mutexName);
                if (mutex == null)
                {
                    throw new InvalidOperationException("Unable to create HostAgent mutex");
                }

                // Sends the mutex name over the pipe so the host agent knows which client mutex to
                // use.
                SendOrder(mutexName);
            }

            return restarted;
        }

        /// <summary>
        /// Shutdown the host agent process
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Shutdown()
        {
            // A client that did not manage the host agent never stops it.
            if (!managed)
            {
                return;
            }

            try
            {
                // Releases this client's claim first, so the check below sees only other managing
                // clients.
                singleInstance.Dispose();
                if (!InstanceRunning(ClientHandlerSingleInstance))
                {
                    // Only the last managing client stops the host agent.
                    StopHostVmProcess();
                }
            }
            finally
            {
                mutex.Dispose();
            }
        }

        private static void StopHostVmProcess()
        {
            SendOrder("shutdown");

            // Waits at most 30 seconds, once per second, for every HostAgent process to exit, then
            // returns either way.
            int timeOut = 30;
            while (Process.GetProcessesByName("HostAgent").Length != 0 && timeOut-- > 0)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Returns true when a named mutex of that name already exists. Any error while opening it
        /// counts as not running.
        /// </summary>
        private static bool InstanceRunning(string instance)
        {
            bool dosentExists = false;
            Mutex testMutex = null;
            try
            {
                testMutex = new Mutex(false, instance, out dosentExists);
            }
            catch //no error handling. If there is a problem we consider there is not an instance running
            {
            }
            finally
            {
                // The handle opened here only for the test is disposed so it does not itself look
                // like a running instance.
                if (testMutex != null)
                {
                    testMutex.Dispose();
                    testMutex = null;
                }
            }

            return !dosentExists;
        }

        /// <summary>
        /// Writes the order as ASCII to the local command pipe. Connect throws if the pipe is not
        /// available within one second.
        /// </summary>
        private static void SendOrder(string order)
        {
            using (NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", "HostAgentPipeCommand", PipeDirection.Out))
            {
                pipeClient.Connect(1000);
                byte[] toWrite = Encoding.ASCII.GetBytes(order);
                pipeClient.Write(toWrite, 0, toWrite.Length);
            }
        }
    }
}
