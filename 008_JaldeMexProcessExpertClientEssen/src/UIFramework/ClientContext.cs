namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using ExceptionHandler;
    using NLog;
    using Resources = CommonResources.Resources.TextResources;
    using ClientExceptions = Exceptions;
    using System.Windows;
    using FoundationEssentials.FaultContracts;
    using UIFramework.Notifications;
    using FoundationEssentials.ClientNotification;
    // using UIFramework.WorkSpaces; (no such namespace; nothing of it is used)
    using FoundationUtils;

    /// <summary>
    /// Holds the client-specific data and other information needed while
    /// the client is running. Singleton-esque data.
    /// </summary>
    public class ClientContext
    {
        #region TestAutomation
        /// <summary>
        /// Holds the command-line identifier that indicates the application is running in test automation mode
        /// </summary>
        private const string TestAutomationMode = "TestAutomation";
        #endregion

        #region Fields
        /// <summary>
        /// Holds the Lazy-evaluated Singleton instance.
        /// </summary>
        private static readonly Lazy<ClientContext> Context = new Lazy<ClientContext>(() => new ClientContext());
        #endregion

        #region Constructor
        /// <summary>
        /// Prevents a default instance of the <see cref="ClientContext"/> class from being created.
        /// </summary>
        private ClientContext()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets ClientContext instance.
        /// </summary>
        public static ClientContext Instance
        {
            get
            {
                // Lazy<T> defaults to thread-safe creation, so there is exactly one instance per
                // AppDomain.
                return Context.Value;
            }
        }

        /// <summary>
        /// Gets host interface object.
        /// </summary>
        public IClientHost Host { get; private set; }

        /// <summary>
        /// Gets the unhandled exceptions handler.
        /// </summary>
        public IExceptionHandler ExceptionHandler
        {
            get
            {
                // The handler is a process-wide singleton; this property only exposes it.
                return ExceptionHandlerSvc.Instance;
            }
        }

        /// <summary>
        /// Gets or sets logger instance.
        /// </summary>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the Security Logger.
        /// </summary>
        public ILogger SecurityLogger { get; set; }

        /// <summary>
        /// Gets or sets ActiveRootSerialNumber.
        /// </summary>
        public string ServerActiveRootSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets ServerMachineName.
        /// </summary>
        public string ServerMachineName { get; set; }

        /// <summary>
        /// Gets the Object PersistenceProvider
        /// </summary>
        public IPersistenceProvider PersistenceStorageProvider { get; private set; }

        #endregion

        #region Public Methods & Events
        /// <summary>
        /// Initializes ClientContext.
        /// </summary>
        /// <param name="host">IClientHost</param>
        /// <param name="exceptionHandler">IExceptionHandler</param>
        /// <param name="log">ILogger</param>
        public void Initialize(IClientHost host, IExceptionHandler exceptionHandler, ILogger log)
        {
            // Host must be set before the fault handler below runs, because that handler reads
            // Instance.Host.
            Host = host;
            Logger = log;
            // The security log always uses the NLog logger named "SecurityLog", whatever logger is
            // passed in.
            SecurityLogger = new NLogLogger(LogManager.GetLogger("SecurityLog"));

            ((ExceptionHandlerSvc)this.ExceptionHandler).Initialize(exceptionHandler);

            // Timeout faults get the standard handling and also a local FeedbackTimedOut
            // notification, so pending feedback for that system can be closed.
            ClientExceptions.WellKnownFaultHandlers.AddFaultHandler(typeof(FoundationEssentials.FaultContracts.OperationTimedOutFault), (ServerInternalFault fault) =>
            {
                var operationTimedOutFault = (FoundationEssentials.FaultContracts.OperationTimedOutFault)fault;
                ClientExceptions.ClientExceptionHandler.HandleFault(fault);
                Instance.Host.CommunicationObject.SendLocalNotification(new FeedbackTimedOut { TimedOutFeedbackId = operationTimedOutFault.FeedbackRequestId, System = operationTimedOutFault.System }, operationTimedOutFault.System);
            });

            // Command-line options are applied before dump monitoring starts.
            ApplyCommandLineConfig();

            // Defaults if unset: no dump folder, 10 dumps, dump type 0, hang dumps on.
            var miniDumpFolderName = host.Configuration.GetParameterValue("client", "miniDumpPath", string.Empty);
            int miniDumpCount = host.Configuration.GetParameterValueInt("client", "miniDumpCount", 10);
            int miniDumpType = host.Configuration.GetParameterValueInt("client", "miniDumpType", 0);
            // bool.Parse accepts only "true" or "false" (any case, surrounding whitespace allowed)
            // and throws on any other setting value.
            var hangDumpFlag = host.Configuration.GetParameterValue("client", "enableHangDumps", "true");
            MiniDumpManager.Instance.Initialize(miniDumpFolderName, miniDumpCount, (uint)miniDumpType);
            if (bool.Parse(hangDumpFlag))
            {
                // Hang dumps need Application.Current; Initialize must run on a WPF application
                // with a dispatcher, or this throws.
                DispatcherMonitor.Instance.Initialize(Application.Current.Dispatcher, () => MiniDumpManager.Instance.CreateMiniDump());
            }

            this.PersistenceStorageProvider = new PersistenceProvider();
        }
        #endregion

        private static void ApplyCommandLineConfig()
        {
            // The match is on an exact argument, case-insensitive, so "/TestAutomation" does not
            // count.
            bool isTestAutomationMode =
                 Environment.GetCommandLineArgs().Any(
                     p => p.Equals(TestAutomationMode, StringComparison.OrdinalIgnoreCase));

            if (isTestAutomationMode)
            {
                // Ignore the following exceptions from being logged
                // ComponentModel.Win32Exception: The operation completed successfully - These exceptions are being thrown by WorkSpace app during Global Search tests
                ExceptionHandlerSvc.Instance.IgnoreException(typeof(Win32Exception));
            }
        }
    }
}
