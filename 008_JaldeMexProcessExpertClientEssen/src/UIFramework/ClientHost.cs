/*
 * Starts a client, connects it to a server, keeps it connected and later shuts it down; it also
 * warns about expiring certificates. The constructor builds the configuration, logging, extension
 * repository, communication object and managers. PreInitialize finds a reachable server and sets
 * up the proxy factory. It then checks the server's process name, version, product name, trial
 * licence and busy state, and it sets the flag that LoginUser and UpdateUserAdditionalInfo
 * require. Initialize logs the user in: the first login opens the session and, on the UI
 * dispatcher, wires notifications, waits for the server, starts the UI manager and runs startup
 * tasks; it then checks certificate expiry. PostInitialize starts the host agent, a one-shot
 * polling timer that keeps re-arming itself, and a background tool agent, which Shutdown later
 * disposes after stopping the other parts in order.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.Authentication;
    using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.CommandsCore;
    using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.ExceptionHandler;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Diagnostics;
    using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
    using JaldeMex.ProcessExpert.FoundationEssentials.Extensible;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.Utilities;
    using IConfiguration = JaldeMex.ProcessExpert.FoundationUtils.Configuration.IConfiguration;

    /// <summary>
    /// Contains Client application logic used to start a client instance
    /// </summary>
    public class ClientHost : IClientHost, System.ComponentModel.Design.IServiceContainer, IServiceProvider, IDisposable
    {
        /// <summary>
        /// Key in the "client" configuration section. Both the LastConnectedServer property and
        /// FindAvailableLastConnectedServer read the stored server address under this key.
        /// </summary>
        private const string ParameterLastConnectedServer = "LastConnectedServer";
        /// <summary>
        /// DiscoverServer makes at most this many reachability attempts. A sleep follows every
        /// attempt, the successful one included, so discovery takes between 2 and about 8 seconds
        /// plus the time of the checks themselves.
        /// </summary>
        private const int MaxConnectionAttempts = 4;

        /// <summary>
        /// Milliseconds passed to Thread.Sleep after each discovery attempt.
        /// </summary>
        private const int RetryInterval = 2000;

        // Checks Certificate Expiry every 24 hours
        private int certificatePollDelay = 86400;
       
        /// <summary>
        /// One-shot timer created with a period of -1 in StartCertificateExpiryPolling.
        /// NotifyCertificateExpiryNotification re-arms it with Change, and Dispose releases it.
        /// </summary>
        private Timer certificatePollTimer;
        
        /// <summary>
        /// Makes Dispose(bool) run its release step once, even when both Dispose and the finalizer
        /// call it.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Set by PreInitialize right after the proxy factory is built. LoginUser and
        /// UpdateUserAdditionalInfo throw while it is false, and PreInitialize skips all of its
        /// work once it is true. It is volatile because the flag may be read on threads other than
        /// the one that set it.
        /// </summary>
        private volatile bool communicationInitialized;
        /// <summary>
        /// Created on the first read of FileTransferClient and then reused.
        /// </summary>
        private IFileTransferClient fileTransferClient;
        /// <summary>
        /// NotAfter date of the client entity certificate. LoginUser sets it on a successful first
        /// connect and every poll refreshes it. It stays DateTime.MinValue until one of these runs,
        /// which makes the computed remaining days hugely negative.
        /// </summary>
        private DateTime cerificateExpiryDate;
        /// <summary>
        /// Null until the background task in StartToolAgent finishes constructing it. Shutdown
        /// disposes it and sets it back to null.
        /// </summary>
        private VmEssentials.Services.IToolAgent toolAgent;

        /// <summary>
        /// Task that builds the tool agent. Shutdown uses it to wait for a construction that is
        /// still running.
        /// </summary>
        private Task toolAgentTask;

        /// <summary>
        /// Set by PopulateAllHandles and passed to the ToolAgent constructor. They must be set
        /// before the task reaches that constructor, which is why the task raises PopulateHandles
        /// first.
        /// </summary>
        private IntPtr primaryPanelHandle;
        private IntPtr secondaryPanelHandle;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientHost"/> class
        /// </summary>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">Thrown when invalid parts within the Service discovery File are found.</exception>
        public ClientHost()
        {
            // Created first, because the NLog setup on the next line reads its XmlConfigFile.
            this.Configuration = new ConfigurationFile();
            // Replaces the process-wide NLog configuration, so every logger later taken from
            // LogManager, including the "Client" logger in InitializeLogger, uses this file.
            NLog.LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(this.Configuration.XmlConfigFile);
            this.CatalogProvider = new CatalogProvider();
            StatusMessageSink.Write(string.Format(CultureInfo.CurrentUICulture, TextResources.ActionInitComponentWithParams, TextResources.LabelExtensionRepository));
            ExtensionRepository.Instance.Load();
            this.CommandFactory = new CommandFactory();
            // Needs a running WPF Application. Application.Current.Dispatcher would throw
            // NullReferenceException if Application.Current were null.
            this.CommunicationObject = new CommunicationServiceObject(Application.Current.Dispatcher);
            StatusMessageSink.Write(string.Format(CultureInfo.CurrentUICulture, TextResources.ActionInitComponentWithParams, TextResources.LabelExtensionManager));
            this.AppExtension = ExtensionRepository.Instance.GetInnerRepository<UiExtensionsRepository>();
            StatusMessageSink.Write(string.Format(CultureInfo.CurrentUICulture, TextResources.ActionInitComponentWithParams, TextResources.LabelTaskManger));
            this.GlobalNotificationSubscriptionManager = new GlobalNotificationSubscriptionManager();
            this.TransactionManager = new TransactionManager();
            
        }

        /// <summary>
        /// Invokes upon login failure
        /// </summary>
        public event EventHandler LoginFailed;

        /// <summary>
        /// Invokes upon login success
        /// </summary>
        public event EventHandler<LogOnEventArgs> LoginSucceeded;

        /// <summary>
        /// Invokes Client host initialization completion has been determined
        /// </summary>
        public event EventHandler InitializationCompleted;

        /// <summary>
        /// Invokes UI license manager once license validation fails
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "OK")]
        public event Action<string> LicenseValidationFailed;
        
        /// <summary>
        /// Invokes UI license manager once license expiry notification need to be displayed
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "OK")]
        public event Action<string, string> LicenseExpiryNotification;

        /// <summary>
        /// Invokes UI license manager once certificate expiry notification need to be displayed
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "OK")]
        public event Action<string, string> CertificateExpiryNotification;

        /// <summary>
        /// Gets transaction manager instance
        /// </summary>
        public ITransactionManager TransactionManager { get; private set; }

        /// <summary>
        /// Gets ui Extensions Repository
        /// </summary>
        public UiExtensionsRepository AppExtension { get; private set; }

        /// <summary>
        /// The name the frames of the application work area are opened under.
        /// </summary>
        public string MainApplicationName => "Application";

        /// <summary>
        /// Gets catalog provider instance
        /// </summary>
        public CatalogProvider CatalogProvider { get; private set; }

        /// <summary>
        /// Gets communication object instance
        /// </summary>
        public ICommunicationService CommunicationObject { get; private set; }

        /// <summary>
        /// Gets command factory instance
        /// </summary>
        public ICommandFactory CommandFactory { get; private set; }

        /// <summary>
        /// Gets host agent instance
        /// </summary>
        public HostAgentHandler HostAgent { get; private set; }

        /// <summary>
        /// Gets UI manager instance
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ui", Justification = "Supression is OK here")]
        public IGuiManager UiManager { get; private set; }

        /// <summary>
        /// Gets configuration of client instance
        /// </summary>
        public IConfiguration Configuration { get; private set; }
        
        /// <summary>
        /// Gets file transfer client
        /// </summary>
        public IFileTransferClient FileTransferClient
        {
            // The certificate serial number and subject name are read on every access, but they
            // only take effect on the first access, when the client is built. Later reads return
            // the cached instance and ignore them.
            get
            {
                string certSerialNumber = ClientContext.Instance.ServerActiveRootSerialNumber;
                string certSubjectName = ClientContext.Instance.Host.Configuration.GetParameterValue("security", "certificateSubjectName");
                
                // Null-coalescing assignment: builds the client once and returns the same object
                // on later calls.
                return this.fileTransferClient ?? (this.fileTransferClient = new FileTransferClient(this.CommunicationObject, certSerialNumber, certSubjectName));
            }
        }
        
        /// <summary>
        /// Gets global notification handler instance
        /// </summary>
        /// <seealso cref="ServiceInvocationReceiver.SubscribeGlobalNotification{TNotification}"/>
        /// <seealso cref="ServiceInvocationReceiver.UnSubscribeGlobalNotification{TNotification}"/>
        public GlobalNotificationSubscriptionManager GlobalNotificationSubscriptionManager { get; private set; }

        /// <summary>
        /// Gets or sets messaging service
        /// </summary>
        public IMessagingService MessageService { get; set; }

        /// <summary>
        /// Gets or sets logon service
        /// </summary>
        public ILogonService LogonService { get; set; }

        /// <summary>
        /// Gets or sets client type that hosts are supposed to launch
        /// </summary>
        /// <seealso cref="ClientType"/>
        public ClientType ExecutionDomain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this client is ordnance controller
        /// </summary>
        public bool IsOC { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether components are to send global status messages on start and stop or not
        /// </summary>
        public bool HandleDisposeStatusMessage { get; set; }

        /// <summary>
        /// Gets a value indicating whether ToolAgent Disconnected or not
        /// </summary>
        public bool ToolAgentDisposed
        {
            // Reports false while no tool agent exists yet; otherwise it reports whether all tools
            // are disconnected.
            get
            {
                bool value = false;
                if (this.toolAgent != null)
                {
                    value = this.toolAgent.AllToolsDisconnected();
                }
                return value;
            }
        }
     
        /// <summary>
        /// Initializes the communication service infrastructure
        /// </summary>
        public void InitializeCommunicationObject()
        {
            // Heartbeat in seconds, defaulting to 5, which gives TimeSpan(0, 0, 5) below.
            int heartbeat = this.Configuration.GetParameterValueInt("client", "Heartbeat", 5);
            // Passes false so no trace is written, which lets this run before InitializeLogger has
            // set up ClientContext's logger.
            string serverUrl = this.DiscoverServer(false);

            // An empty result means that every discovery attempt found the server unreachable.
            if (string.IsNullOrWhiteSpace(serverUrl))
            {
                throw new ServerNotFoundException();
            }

            // Only rebuilds the proxy factory. Unlike PreInitialize, it neither sets the session
            // ClientType nor communicationInitialized, and it runs none of the compatibility
            // checks.
            this.CommunicationObject.InitializeProxyFactory(serverUrl, new TimeSpan(0, 0, heartbeat));
        }

        /// <summary>
        /// Initializes the logger followed by initialization client context with logger instance
        /// </summary>
        public void InitializeLogger()
        {
            // Runs once: it does nothing when a logger is already present or when
            // ClientContext.Instance is null.
            if (ClientContext.Instance != null && ClientContext.Instance.Logger == null)
            {
                NLogLogger nLogLogger = new NLogLogger(NLog.LogManager.GetLogger("Client"));
                // Binds the exception handler to the UI dispatcher and to the same logger that
                // ClientContext receives.
                ClientExceptionHandler clientExceptionHandler = new ClientExceptionHandler(Application.Current.Dispatcher, nLogLogger);
                // Registers this host in ClientContext. Later code reaches the host through
                // ClientContext.Instance.Host, for example in FileTransferClient and LoginUser.
                ClientContext.Instance.Initialize(this, clientExceptionHandler, nLogLogger);
            }
        }

        /// <summary>
        /// Retrieves client max memory and max transaction parameter and initializes memory garbage collector flag.
        /// </summary>
        public void InitializeParametersForGcInduce()
        {
            // Read as a string so it can be parsed with the invariant culture. The default "0.6"
            // and the fallback below agree.
            var parameter = this.Configuration.GetParameterValue("client", "maxMemoryForGcInduce", "0.6");
            var maxTransaction = this.Configuration.GetParameterValueInt("client", "maxTransactionForGcInduce", 3);

            double maxMemoryForGCInduce;
            // A value such as "0.75" parses to 0.75. An unparsable value such as "abc" falls back
            // to 0.6.
            maxMemoryForGCInduce = double.TryParse(parameter, NumberStyles.Any, CultureInfo.InvariantCulture, out maxMemoryForGCInduce) ? maxMemoryForGCInduce : 0.6;
            // Passes the memory fraction and the transaction count (default 3) to the
            // garbage-collection helper.
            GarbageCollectionHelper.Initialize(maxMemoryForGCInduce, maxTransaction);
        }

        /// <summary>
        /// Sets up login services success and failed event handlers
        /// </summary>
        public void InitializeLogonService()
        {
            // LogonService must already hold an IClientLogonService. Otherwise "as" yields null
            // and the next line throws NullReferenceException.
            IClientLogonService service = this.LogonService as IClientLogonService;
            // Calling this method twice subscribes the handlers twice, and each event then reaches
            // the host's subscribers twice.
            service.LoginSucceededEventHandler += this.OnLoginSucceededEvent;
            service.LogOffEventHandler += this.OnLogOffEvent;
        }

        /// <summary>
        /// Handles a log-off from the logon service. A completed log-off falls back to logging in
        /// as "InternalSession". LoginFailed is raised with the original sender and the
        /// LogOffEventArgs whether or not the log-off completed.
        /// </summary>
        private void OnLogOffEvent(object sender, LogOffEventArgs e)
        {
            if (e.IsLoggedOff)
            {
                this.LoginUser("InternalSession", null);
            }

            if (this.LoginFailed != null)
            {
                this.LoginFailed(sender, e);
            }
        }

        /// <summary>
        /// Forwards the logon service's success event to the host's LoginSucceeded subscribers and
        /// keeps the original sender and arguments.
        /// </summary>
        private void OnLoginSucceededEvent(object sender, LogOnEventArgs e)
        {
            if (this.LoginSucceeded != null)
            {
                this.LoginSucceeded(sender, e);
            }
        }

        /// <summary>
        /// Method that performs all client pre initialization tasks
        /// </summary>
        /// <param name="factory">Object instance of frame factory<see cref="MainViewFrameFactory"/></param>
        /// <exception cref="ArgumentNullException">Thrown when specified factory is null.</exception>
        /// <exception cref="System.ServiceModel.Discovery.PolicyDiscoveryException">Thrown when server discovery is invalid.</exception>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">Thrown when invalid parts within the Service discovery File are found.</exception>
        public void PreInitialize(IMainViewFrameFactory factory)
        {
            if (!this.communicationInitialized)
            {
                // The factory is checked only on the first, effective call.
                if (factory == null)
                {
                    throw new ArgumentNullException(TextResources.SWFactory);
                }

                // Must come before the trace calls below, which dereference
                // ClientContext.Instance.Logger.
                this.InitializeLogger();
                ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Launching {0}", PesVersion.GetApplicationString());
                ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Initializing Client {0} on {1}", this.CommunicationObject.Session.ClientId, Environment.MachineName);
                // UiManager exists only after this line. InitializeHostSvc,
                // CurrentSessionOnReconnected and Shutdown all use it, so PreInitialize must run
                // before them.
                this.UiManager = new GuiManager(this, factory);
                StatusMessageSink.Write(TextResources.ActionInitServerDiscovery);
                // Passes true here because the logger now exists, so each discovery attempt logs
                // the address it tries.
                string serverUrl = this.DiscoverServer(true);

                if (string.IsNullOrWhiteSpace(serverUrl))
                {
                    throw new ServerNotFoundException();
                }

                // The session's client type is set before the proxy factory is built on the next
                // lines.
                this.CommunicationObject.Session.ClientType = this.ExecutionDomain;
                StatusMessageSink.Write(TextResources.ActionInitCommunicationSvc);
                int heartbeat = this.Configuration.GetParameterValueInt("client", "Heartbeat", 5);
                this.CommunicationObject.InitializeProxyFactory(serverUrl, new TimeSpan(0, 0, heartbeat));
                // From here on LoginUser and UpdateUserAdditionalInfo no longer throw
                // CommunicationServicesNotInitializedException.
                this.communicationInitialized = true;

                // Only a server that reports the process "ServerAsService" or "SystemServer"
                // (ignoring case) is accepted. A CommunicationProcessingException makes
                // GetConnectedServerProcess return an empty string, which fails this check. Each
                // call is a separate remote request.
                if (this.GetConnectedServerProcess().Equals("ServerAsService", StringComparison.OrdinalIgnoreCase) ||
                    this.GetConnectedServerProcess().Equals("SystemServer", StringComparison.OrdinalIgnoreCase))
                {
                    ////Connected server is service...
                }
                else
                {
                    throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, TextResources.NotConnectedToSystemServer));
                }

                // bool.Parse throws FormatException unless the value is "true" or "false" (any
                // case). Setting it to false skips every check below, including the trial-licence
                // and busy checks.
                if (bool.Parse(this.Configuration.GetParameterValue("client", "validateServerVersion", "true")))
                {
                    StatusMessageSink.Write(TextResources.ActionCheckServerCompatibility);
                    var compatibleVersions = this.Configuration.GetParameterValue("client", "compatibleServerVersions", string.Empty);
                    compatibleVersions = compatibleVersions + "," + PesVersion.AssemblyVersion().ToString().Substring(0, 5);
                    if (!string.IsNullOrWhiteSpace(compatibleVersions))
                    {
                        // RemoveEmptyEntries drops the empty piece that a leading comma produces.
                        string[] versions = compatibleVersions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // The server version must have at least five characters, or Substring
                        // throws ArgumentOutOfRangeException. The fallback "4.5.0.*" from
                        // GetConnectedServerVersion becomes "4.5.0".
                        string connectedServerVersion = this.GetConnectedServerVersion().Substring(0, 5);
                        // Matches only when one entry equals the truncated server version exactly,
                        // by ordinal comparison. "4.6.2" matches "4.6.2" but not "4.6.3".
                        if (versions.All(v => string.CompareOrdinal(v, connectedServerVersion) != 0))
                        {
                            throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, TextResources.MsgIncompatibleServerVersion, connectedServerVersion));
                        }
                    }

                    // string.Equals(string) is ordinal and case-sensitive, so the server's product
                    // name must match the branding name exactly.
                    if (!this.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).GetServerProductName().Equals(BrandingResourceMapper.ProductName))
                    {
                        throw new ConfigurationErrorsException(string.Format(CultureInfo.CurrentCulture, TextResources.ServerNotCompatible));
                    }

                    // Item1 reports whether the server runs on a trial licence, and Item2 is
                    // compared with this machine's name, ignoring case. The launch is refused only
                    // when the two names differ.
                    Tuple<bool, string> trialLicenseResult = this.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).IsServerUsingTrialLicense();
                    if (trialLicenseResult.Item1 && !trialLicenseResult.Item2.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Of the client types, only the engineering and operation clients are
                        // refused here. Any other ExecutionDomain continues.
                        if (this.ExecutionDomain == ClientType.ProcessExpertClient)
                        {
                            throw new RemoteClientNotAllowedTrialLicenseException(string.Format(CultureInfo.InvariantCulture, TextResources.RemoteClientLaunchLicenseLimit, TextResources.EngineeringClient));
                        }
                        else if (this.ExecutionDomain == ClientType.OperationClient)
                        {
                            throw new RemoteClientNotAllowedTrialLicenseException(string.Format(CultureInfo.InvariantCulture, TextResources.RemoteClientLaunchLicenseLimit, TextResources.OperationClient));
                        }
                    }

                    // The hosting service fills this text through the ref parameter, and it
                    // becomes the exception message when the server reports busy.
                    string serverBusyMessage = string.Empty;
                    bool isBusy = this.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).IsServerBusy(ref serverBusyMessage);
                    if (isBusy)
                    {
                        throw new ServerBusyException(serverBusyMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the Client host.
        /// </summary>
        /// <param name="userId">User whose login details are to be used</param>
        /// <param name="displayName">User's Display Name for informational purpose</param>
        public void Initialize(string userId, string displayName)
        {
            // LoginUser sets cerificateExpiryDate on a successful first connect, and the expiry
            // check on the next line compares against it. Its return value is ignored, so the
            // expiry check runs even after a failed login.
            StatusMessageSink.Write(TextResources.ActionInitUserSession);
            this.LoginUser(userId, displayName);
            this.HandleCertificateExpiryNotification();          
        }
        
        /// <summary>
        /// Populate all required handles
        /// </summary>
        /// <param name="primaryPanelHandle">Primary Panel Handle</param>
        /// <param name="secondaryPanelHandle">Secondary Panel Handle</param>
        public void PopulateAllHandles(IntPtr primaryPanelHandle, IntPtr secondaryPanelHandle)
        {
            // Only stores the handles. They take effect when StartToolAgent's task constructs the
            // ToolAgent.
            this.primaryPanelHandle = primaryPanelHandle;
            this.secondaryPanelHandle = secondaryPanelHandle;
        }

        /// <summary>
        /// Invoked after all toolagent handles are populated
        /// </summary>
        public void PostInitialize()
        {
            StatusMessageSink.Write(TextResources.ActionInitHostAgent);
            // HostAgent is created here, and Shutdown stops it only when it is non-null.
            this.HostAgent = new HostAgentHandler();
            // Initialize reports whether this client is remote, and that result decides below
            // whether a tool agent starts.
            bool isRemote = this.HostAgent.Initialize(this.IsOC);

            //// Starts the certificate expiry polling scheduler.
            this.StartCertificateExpiryPolling();
         
            // Looks for a "SystemServer" process on this machine. It counts as local only when
            // that process runs in the same Windows session as this client.
            Process serverProcess = Process.GetProcessesByName("SystemServer").FirstOrDefault();
            bool isLocalProcess = serverProcess != null && serverProcess.SessionId == Process.GetCurrentProcess().SessionId;
            if (!isRemote)
            {
                // The initializing status is shown when no server runs in this session or when the
                // host agent reports that the service is running.
                if (!isLocalProcess || this.HostAgent.IsServiceRunning())
                {
                    InformationStatus.Display();
                    InformationStatus.Status("Initializing Participants...");
                }

                // !isRemote is always true inside this branch, so the task removes the
                // initializing status when it finishes.
                this.StartToolAgent(!isRemote);
            }

            // True only when the client is not remote and no "SystemServer" process runs in this
            // session.
            this.HandleDisposeStatusMessage = !isRemote && !isLocalProcess;
        }

        private void StartToolAgent(bool showInitalizingUI)
        {
            // Runs on the thread pool and is not awaited, so PostInitialize returns before the
            // tool agent exists. Shutdown waits on the stored task instead.
            this.toolAgentTask = Task.Run(() =>
            {
                // Raised on the background thread with null arguments, so that subscribers can
                // call PopulateAllHandles before the constructor below reads the handles. Handlers
                // that touch UI objects must marshal to the dispatcher themselves.
                if (this.PopulateHandles != null)
                {
                    this.PopulateHandles(this, null);
                }

                try
                {
                    // If the constructor throws, toolAgent stays null and the exception remains in
                    // the task.
                    this.toolAgent = new GuestAgent.ToolAgent(this.primaryPanelHandle, this.secondaryPanelHandle, IsOC);
                }
                finally
                {
                    // The finally block removes the initializing status even when the tool agent
                    // cannot be built.
                    if (showInitalizingUI)
                    {
                        // BeginInvoke moves the removal onto the UI thread without blocking this
                        // background thread.
                        Application.Current.Dispatcher.BeginInvoke((Action)delegate { InformationStatus.Remove(); });   
                    }
                }
            });
        }

        /// <summary>
        /// Logs in the None Security User
        /// </summary>
        /// <param name="userId">User Id to use to login</param>
        /// <param name="displayName">User's Display Name</param>
        /// <returns>Returns whether login was successful or not</returns>
        /// <exception cref="CommunicationServicesNotInitializedException">Thrown when service communication proxy has not been initialized.</exception>
        /// <exception cref="ValidLicenseNotFoundException">Thrown when valid license was not found to log in.</exception>
        public bool LoginUser(string userId, string displayName)
        {
            // PreInitialize must have completed first.
            if (!this.communicationInitialized)
            {
                throw new CommunicationServicesNotInitializedException();
            }

            // Guid.Empty means no session exists yet. The first call connects and initializes the
            // host. Later calls switch the user on the existing session through LogOnAs.
            if (this.CommunicationObject.Session.SessionId == Guid.Empty)
            {
                StatusMessageSink.Write(TextResources.ActionInitUserSession);
                InitSessionResult result = this.CommunicationObject.Session.Connect(userId);
                switch (result.Status)
                {
                    // Raises LicenseValidationFailed before throwing, so the UI can show the
                    // message even if the exception is caught elsewhere.
                    case InitSessionStatus.ServerLicenseError:
                        this.OnLicenseValidationFailed(result.Message);
                        throw new ValidLicenseNotFoundException(result.Message);

                    // Raises LoginFailed and falls through to return false. Statuses that no case
                    // lists also return false, without any event.
                    case InitSessionStatus.UserAccessDeniedError:
                        this.OnLoginFailed();
                        break;

                    case InitSessionStatus.Ok:
                        StatusMessageSink.Write(TextResources.ActionInitUISvc);
                        // Invoke blocks until InitializeHostSvc has finished on the UI thread.
                        // When this already runs on that thread, the dispatcher calls it directly.
                        Application.Current.Dispatcher.Invoke(this.InitializeHostSvc, DispatcherPriority.Normal);

                        ////Display license expiry notification if it is needed.
                        if (result.ShowLicenseExpiryNotificationMessage)
                        {
                            this.OnLicenseExpiryNotification(result.Message, result.Details);
                        }

                        // The active root serial number comes from the server. The entity
                        // certificate is then looked up with a freshly built ConfigurationFile,
                        // and the lookup must find one, because NotAfter is read from it
                        // unconditionally.
                        var certificateSerialNumber = ClientContext.Instance.Host.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).GetActiveRootCertificateSerialNumber();
                        var entityCert = SecurityHelper.GetEntityCertificateForRootCertificateSerialNumber(new ConfigurationFile(), certificateSerialNumber, false);
                        this.cerificateExpiryDate = entityCert.NotAfter;
                        // Raised only after host initialization and the expiry date are complete.
                        this.OnLoginSucceeded();
                        break;
                }

                return result.Status == InitSessionStatus.Ok;
            }
            else
            {
                // On the existing session, the display name is sent only when switching the user
                // succeeds.
                bool result = this.CommunicationObject.Session.LogOnAs(userId);
                if (result)
                {
                    this.CommunicationObject.Session.UpdateUserAdditionalInfo(displayName);
                }

                return result;
            }
        }
        
        /// <summary>
        /// Calls the UpdateUserAdditionalInfo service to update the User information to server User clients
        /// </summary>
        /// <param name="userDisplayName">The User's displayname</param>
        /// <exception cref="CommunicationServicesNotInitializedException">Thrown when service communication proxy has not been initialized.</exception>
        public void UpdateUserAdditionalInfo(string userDisplayName)
        {
            // Same precondition as LoginUser: PreInitialize must have run.
            if (!this.communicationInitialized)
            {
                throw new CommunicationServicesNotInitializedException();
            }

            this.CommunicationObject.Session.UpdateUserAdditionalInfo(userDisplayName);
        }

        /// <summary>
        /// Invoke this method for graceful shutdown of client host. 
        /// The implementor should ensure that Dispose method of ClientContext is called as part of shutdown procedure.
        /// </summary>
        public void Shutdown()
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Shutting down...");
            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Cancel Active Invocations...");
            // Aborts pending service calls first, so none of the stops below waits on them.
            ServiceInvocation.AbortActiveInvocations();

            // Dispose HostAgent
            if (this.HostAgent != null)
            {
                ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Stop HostAgent...");
                this.HostAgent.Shutdown();
            }

            // Dispose CommunicationObject
            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Stop Communication...");
            // The communication object is stopped before the notification handlers and the UI
            // manager.
            this.CommunicationObject.Shutdown();

            // Shutdown all notification handlers
            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Stop NotificationHandlers...");
            this.GlobalNotificationSubscriptionManager.Shutdown();

            // Dispose UiManager
            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Stop UI Manager...");
            // UiManager is null if PreInitialize never ran, and this line then throws
            // NullReferenceException.
            this.UiManager.Shutdown();

            ClientContext.Instance.Logger.Trace(CultureInfo.CurrentCulture, "Shutdown completed!");

            // If the tool agent exists, it is disposed directly. If it is still being built,
            // Shutdown waits up to 480000 ms (eight minutes) for the task and then disposes
            // whatever was created. A task that has not started running yet, or that already
            // failed, is left alone.
            if (this.toolAgent != null)
            {
                ((IDisposable)this.toolAgent).Dispose();
                this.toolAgent = null;
            }
            else if (this.toolAgentTask != null)
            {
                if (this.toolAgentTask.Status == TaskStatus.Running)
                {
                    // Task.Wait throws AggregateException if the task faults while being waited
                    // on.
                    this.toolAgentTask.Wait(480000);                   

                    if (this.toolAgent != null)
                    {
                        ((IDisposable)this.toolAgent).Dispose();
                        this.toolAgent = null;
                    }

                    // Removes the initializing status here because the task's own removal is
                    // queued on the dispatcher.
                    InformationStatus.Remove();
                }
            }
        }

        /// <summary>
        /// Choose server function
        /// </summary>
        /// <param name="servers">Servers that are selected to choose from</param>
        /// <returns>Returns "selected" server from the list of supported servers</returns>
        protected virtual ServerInfo OnChooseServer(List<ServerInfo> servers)
        {
            // Picks the first entry. An empty list makes ElementAt throw
            // ArgumentOutOfRangeException.
            return servers.ElementAt(0);
        }

        /// <summary>
        /// Gets the connection details of the last connected server
        /// </summary>
        public string LastConnectedServer
        {
            get
            {
                // Reads the stored address directly and ignores any ServerUrl override that
                // discovery would use.
                return this.Configuration.GetParameterValue("client", ParameterLastConnectedServer);
            }
        }

        /// <summary>
        /// Gets or sets an explicit server url
        /// </summary>
        public string ServerUrl { get; set; }

        private void CurrentSessionOnReconnected(object sender, EventArgs args)
        {
            // Subscribed in InitializeHostSvc. It runs on whatever thread the session raises
            // Reconnected on and reloads every frame.
            this.UiManager.ReloadAllFrames();
        }

        private void OnLoginFailed()
        {
            if (this.LoginFailed != null)
            {
                // Raised with this host as sender and empty arguments, unlike OnLogOffEvent, which
                // passes the logon service's sender and arguments.
                this.LoginFailed(this, EventArgs.Empty);
            }
        }

        private void OnLoginSucceeded()
        {
            // LogonService must be set, because LoggedInUser is read from it without a null check.
            LogOnEventArgs eventArgs = new LogOnEventArgs()
            {
                User = this.LogonService.LoggedInUser
            };

            if (this.LoginSucceeded != null)
            {
                this.LoginSucceeded(this, eventArgs);
            }
        }

        private void OnInitalizationCompleted()
        {
            if (this.InitializationCompleted != null)
            {
                this.InitializationCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Invokes license validation failed event
        /// </summary>
        /// <param name="message">Message to be display when license validation fail</param>
        protected virtual void OnLicenseValidationFailed(string message)
        {
            // Copies the delegate before the null check, so a subscriber removed between the check
            // and the call cannot cause a NullReferenceException.
            Action<string> handler = this.LicenseValidationFailed;
            if (handler != null)
            {
                handler(message);
            }
        }

        /// <summary>
        /// Invokes license expiry notification event
        /// </summary>
        /// <param name="message">message to be displayed when license expiring message need to be pushed to client</param>
        /// <param name="details">details to be displayed if any specified</param>
        protected virtual void OnLicenseExpiryNotification(string message, string details)
        {
            // Same local-copy pattern as OnLicenseValidationFailed.
            Action<string, string> handler = this.LicenseExpiryNotification;
            if (handler != null)
            {
                handler(message, details);
            }
        }

        private string DiscoverServer(bool logTrace)
        {
            StatusMessageSink.Write(TextResources.ActionChkLastConnectedServer);
            string serverUrl = string.Empty;

            // Counts down from 4 and stops early once an address comes back. For example, if
            // attempt one fails and attempt two succeeds, it makes two checks and sleeps 4 seconds
            // in total.
            for (int i = MaxConnectionAttempts; string.IsNullOrWhiteSpace(serverUrl) && i > 0; i--)
            {
                serverUrl = this.FindAvailableLastConnectedServer(logTrace);
                Thread.Sleep(RetryInterval);
            }

            return serverUrl;
        }

        private string FindAvailableLastConnectedServer(bool logTrace)
        {
            // A non-null ServerUrl, even an empty one, takes precedence over the stored
            // last-connected address.
            var serverUrl = this.ServerUrl ?? this.Configuration.GetParameterValue("client", ParameterLastConnectedServer);

            if (logTrace)
            {
                ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "Connecting to server at {0}", serverUrl);
            }

            // An unreachable server gives an empty string, which makes DiscoverServer retry.
            if (!this.CommunicationObject.IsServerReachable(serverUrl))
            {
                return string.Empty;
            }

            return serverUrl;
        }

        private string GetConnectedServerVersion()
        {
            string version = string.Empty;
            try
            {
                // Any other CommunicationProcessingException leaves the version empty, and
                // exceptions of other types propagate to the caller.
                version = this.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).GetServerVersion();
            }
            catch (CommunicationProcessingException ex)
            {
                // An inner ActionNotSupportedException is mapped to "4.5.0.*", which PreInitialize
                // truncates to "4.5.0".
                if (ex.InnerException is ActionNotSupportedException)
                {
                    //// The server does not support this service, thus it must be the old version...
                    version = "4.5.0.*";
                }
            }

            return version;
        }

        private string GetConnectedServerProcess()
        {
            string serverProcess = string.Empty;
            try
            {
                // A CommunicationProcessingException is swallowed and leaves the name empty, so
                // PreInitialize rejects the server.
                serverProcess = this.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).GetServerProcess();
            }
            catch (CommunicationProcessingException)
            {
            }

            return serverProcess;
        }

        private void InitializeHostSvc()
        {
            // Runs on the UI thread, from the first-connect path of LoginUser. Each run adds
            // another subscription to these session events.
            this.CommunicationObject.Session.Reconnected += this.CurrentSessionOnReconnected;
            this.CommunicationObject.Session.OnTimeout += this.OnClientSessionTimeout;
            StatusMessageSink.Write(TextResources.ActionInitNotificationReceiver);
            StatusMessageSink.Write(TextResources.ActionInitObjectCache);
            // Notification reception and global subscriptions are set up before waiting for the
            // server, so nothing raised during startup is missed by these receivers.
            this.CommunicationObject.InitializeNotification();
            this.GlobalNotificationSubscriptionManager.Initialize();
            StatusMessageSink.Write(TextResources.ActionWaitingForServer);

            // Polls every 500 ms with no limit on attempts, and it blocks the UI thread while
            // doing so.
            while (!this.CommunicationObject.IsServerReady())
            {
                Thread.Sleep(500);
            }

            StatusMessageSink.Write(TextResources.ActionInitWorkspace);
            // The UI manager is initialized only once the server reports that it is ready.
            this.UiManager.Initialize();

            // Startup tasks run after the workspace exists and before InitializationCompleted is
            // raised.
            ProcessStartupTasks();

            this.OnInitalizationCompleted();
        }

        private void OnClientSessionTimeout(object sender, EventArgs eventArgs)
        {
           // A session timeout aborts pending service calls, the same step Shutdown takes first.
           ServiceInvocation.AbortActiveInvocations();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        /// <summary>
        /// Invokes all registered StartupTask
        /// </summary>
        public static void ProcessStartupTasks()
        {
            // Nothing runs when the repository or its task list is null or empty.
            InternalExtensionsRepository startupTaskExtensionRepository = ExtensionRepository.Instance.GetInnerRepository<InternalExtensionsRepository>();

            if (startupTaskExtensionRepository != null && startupTaskExtensionRepository.StartupTasks != null && startupTaskExtensionRepository.StartupTasks.Count > 0)
            {
                // Tasks run in list order on the caller's thread. A failing task is reported to
                // the exception handler at Error severity, and the remaining tasks still run.
                foreach (Action task in startupTaskExtensionRepository.StartupTasks)
                {
                    try
                    {
                        task.Invoke();
                    }
                    catch (Exception e)
                    {
                        ClientContext.Instance.ExceptionHandler.Handle(e, ExceptionSeverity.Error);
                    }
                }
            }
        }

        private void StartCertificateExpiryPolling()
        {
            // Interval in seconds, which overwrites the 24-hour field default. int.Parse throws if
            // the setting is missing or not numeric, and the product with 1000 must fit in an int:
            // 3600 gives 3,600,000 ms, while values above 2147483 overflow.
            this.certificatePollDelay = int.Parse(this.Configuration.GetParameterValue("security", "pollingInterval"), CultureInfo.InvariantCulture);
            // A period of -1 makes the timer fire once. The callback re-arms it.
            this.certificatePollTimer = new Timer(this.NotifyCertificateExpiryNotification, null, this.certificatePollDelay * 1000, -1);
        }

        /// <summary>
        /// Runs on a thread-pool thread. It refreshes the stored expiry date and builds a
        /// root-then-client warning text, or it sends the not-found notice when no entity
        /// certificate is found.
        /// </summary>
        private void NotifyCertificateExpiryNotification(object state)
        {
            ////polling for expiry notification
            var entityCert = SecurityHelper.GetEntityCertificateForRootCertificateSerialNumber(this.Configuration as ConfigurationFile, ClientContext.Instance.ServerActiveRootSerialNumber, false);
            var rootCert = SecurityHelper.FetchCertificateBySerialNumber(StoreName.Root, ClientContext.Instance.ServerActiveRootSerialNumber);
            StringBuilder stringBuilder = new StringBuilder();

            if (entityCert != null)
            {
                // Keeps the stored date current, so the client message below uses the latest
                // NotAfter.
                this.cerificateExpiryDate = entityCert.NotAfter;
                string message = this.AddMessageForClientCertificate(this.CheckCertificateExpiryDays());
                // The root warning is built only when the root certificate is found in the Root
                // store.
                string rootCertificateExpiryMessage = rootCert != null ? this.AddMessageForRootCertificate((rootCert.NotAfter - DateTime.Now).TotalDays) : string.Empty;

                // The root message comes first and the client message second, each on its own
                // line.
                if (!string.IsNullOrEmpty(rootCertificateExpiryMessage))
                {
                    stringBuilder.Append(rootCertificateExpiryMessage);
                    stringBuilder.AppendLine();
                }

                if (!string.IsNullOrEmpty(message))
                {
                    stringBuilder.Append(message);
                    stringBuilder.AppendLine();
                }
            }
            else
            {
                // PushCertificateNotFoundNotification sends its own message. The builder stays
                // empty here, so the text below is not sent in this case.
                this.PushCertificateNotFoundNotification();
            }

            // Polling continues only while there is at least one subscriber. With none, the
            // one-shot timer is not re-armed and no further polls happen.
            Action<string, string> handler = this.CertificateExpiryNotification;
            if (handler != null)
            {
                if (stringBuilder.Length > 0)
                {
                    string header = string.Format(CultureInfo.InvariantCulture, HDCSResources.AdminMessageForClient, BrandingResourceMapper.ProductName);
                    // The second argument is the formatted header followed by a period.
                    string footer = string.Format(CultureInfo.InvariantCulture, "{0}.", header);

                    handler(stringBuilder.ToString(), footer);
                }

                ////Resume the timer.
                this.certificatePollDelay = int.Parse(this.Configuration.GetParameterValue("security", "pollingInterval"), CultureInfo.InvariantCulture);
                // Re-reads the interval, so a changed setting takes effect from the next poll.
                this.certificatePollTimer.Change(this.certificatePollDelay * 1000, -1);
            }
        }

        private void HandleCertificateExpiryNotification()
        {
            // The flag ends up true only when the earlier of the entity and root expiries, the
            // root expiry, and the server entity expiry are all more than 15 days away. Messages
            // are built only when it stays false.
            bool expiryNoitificationNeeded = false;
            // Without a known root serial number, no check runs.
            if (ClientContext.Instance.ServerActiveRootSerialNumber != null)
            {
                X509Certificate2 rootCert = SecurityHelper.FetchCertificateBySerialNumber(StoreName.Root, ClientContext.Instance.ServerActiveRootSerialNumber);
                // A missing root certificate sends the not-found notice and skips the day
                // calculations.
                if (rootCert == null)
                {
                    this.PushCertificateNotFoundNotification();
                    return;
                }

                // Uses the earlier of the entity and root expiry dates. For example, an entity
                // date 30 days ahead and a root date 10 days ahead give 10 days for the client
                // message.
                DateTime certificateExpiryDate = this.cerificateExpiryDate < rootCert.NotAfter ? this.cerificateExpiryDate : rootCert.NotAfter;
                double rootTotalDays = (rootCert.NotAfter - DateTime.Now).TotalDays;
                double clientEntityCertificateTotalDays = (certificateExpiryDate - DateTime.Now).TotalDays;
                // A remote call. DateTime.MinValue from it is treated by
                // AddMessageForServerCertificate as a certificate that was not found.
                DateTime serverEntityExpirydate = ClientContext.Instance.Host.CommunicationObject.GetService<IHostingService>("Global", "Global", Guid.Empty).GetServerEntityCertificateExpiryDate();
                // For example, entity 20 days, root 40 days and server 10 days leave the flag
                // false, so messages are built.
                if ((certificateExpiryDate - DateTime.Now).TotalDays > 15)
                {
                    if ((rootCert.NotAfter - DateTime.Now).TotalDays > 15)
                    {
                        if (serverEntityExpirydate > DateTime.Now)
                        {
                            if ((serverEntityExpirydate - DateTime.Now).TotalDays > 15)
                            {
                                expiryNoitificationNeeded = true;
                            }
                        }
                    }
                }

                if (!expiryNoitificationNeeded)
                {
                    Action<string, string> handler = this.CertificateExpiryNotification;
                    if (handler != null)
                    {
                        // Each helper returns an empty string for a certificate more than 15 days
                        // from expiry, so only the near or expired ones appear.
                        this.GenerateExpiryMessage(rootTotalDays, clientEntityCertificateTotalDays, serverEntityExpirydate, handler);
                    }
                }
            }
        }

        private void GenerateExpiryMessage(double rootCertificateTotalDays, double clientEntityCertificateTotalDays, DateTime serverEntityExpiryDate, Action<string, string> handler)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string rootCertificateExpiryMessage = this.AddMessageForRootCertificate(rootCertificateTotalDays);
            string clientEntityCertificateExpiryMessage = this.AddMessageForClientCertificate(clientEntityCertificateTotalDays);
            string serverEntityCertificateExpiryMessage = this.AddMessageForServerCertificate(serverEntityExpiryDate);

            // For a server on another machine, the generic server-certificate wording inside the
            // message is replaced by text that names that machine.
            if (!ClientContext.Instance.ServerMachineName.Equals(Environment.MachineName))
            {
                string message = string.Format(CultureInfo.InvariantCulture, TextResources.RemoteServerEntityCertificate, ClientContext.Instance.ServerMachineName);
                serverEntityCertificateExpiryMessage = serverEntityCertificateExpiryMessage.Replace(TextResources.ServerEntityCertificate, message);
            }

            //// Display Expiry notification messages
            if (!string.IsNullOrEmpty(rootCertificateExpiryMessage))
            {
                // The order is root, then server, then client, each followed by a line break.
                stringBuilder.Append(rootCertificateExpiryMessage);
                stringBuilder.AppendLine();
            }

            if (!string.IsNullOrEmpty(serverEntityCertificateExpiryMessage))
            {
                stringBuilder.Append(serverEntityCertificateExpiryMessage);
                stringBuilder.AppendLine();
            }

            if (!string.IsNullOrEmpty(clientEntityCertificateExpiryMessage))
            {
                stringBuilder.Append(clientEntityCertificateExpiryMessage);
                stringBuilder.AppendLine();
            }

            // An empty builder means no certificate needs attention, and no event is raised.
            if (stringBuilder.Length > 0)
            {
                string header = string.Format(CultureInfo.CurrentCulture, HDCSResources.AdminMessageForClient, BrandingResourceMapper.ProductName);
                string footer = string.Format(CultureInfo.CurrentCulture, "{0}.", header);
                handler(stringBuilder.ToString(), footer);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "OK")]
        private string AddMessageForRootCertificate(double rootCertificateTotalDays)
        {
            string message = string.Empty;

            // Certificates more than 15 days from expiry produce no message.
            if (rootCertificateTotalDays <= 15)
            {
                // Math.Round uses banker's rounding. For example, 1.6 days rounds to 2 and gives
                // "2 days"; 1.4 rounds to 1 and falls to the "1 day" branch; -0.2 is below zero
                // and gives the expired text; 0.3 also gives "1 day".
                if ((int)Math.Round(rootCertificateTotalDays) > 1)
                {
                    message = string.Format(CultureInfo.CurrentCulture, TextResources.RootCertificateExpiring, (int)Math.Round(rootCertificateTotalDays), "days");
                }
                else if (rootCertificateTotalDays < 0)
                {
                    message = TextResources.RootCertificateExpired;
                }
                else
                {
                    message = string.Format(CultureInfo.CurrentCulture, TextResources.RootCertificateExpiring, "1", "day");
                }
            }

            return message;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "OK")]
        private string AddMessageForClientCertificate(double totalDays)
        {
            string message = string.Empty;
            if (totalDays <= 15)
            {
                // Uses the same rounding scheme as the root message. The wording for the plural
                // and expired cases depends on whether the host is an engineering client.
                if ((int)Math.Round(totalDays) > 1)
                {
                    string certString = ClientContext.Instance.Host.ExecutionDomain == ClientType.ProcessExpertClient ? TextResources.CertificateExpiring : TextResources.OpeartionClientExpiring;

                    message = string.Format(CultureInfo.CurrentCulture, certString, (int)Math.Round(totalDays), "days");
                }
                else if (totalDays < 0)
                {
                    message = ClientContext.Instance.Host.ExecutionDomain == ClientType.ProcessExpertClient ? TextResources.CertificateExpired : TextResources.OperationCertificateExpired;
                }
                else
                {
                    // This branch uses the same resource for every client type.
                    message = string.Format(CultureInfo.CurrentCulture, TextResources.CertificateExpiring, "1", "day");
                }
            }

            return message;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "OK")]
        private string AddMessageForServerCertificate(DateTime expiryDate)
        {
            string message = string.Empty;

            // DateTime.MinValue is the marker for a server entity certificate that was not found.
            if (expiryDate == DateTime.MinValue)
            {
                message = string.Format(CultureInfo.CurrentCulture, TextResources.ServerEntityCertificateNotFound);
            }
            else
            {
                // Uses the same 15-day threshold and rounding scheme as the root and client
                // messages.
                double totalDays = (expiryDate - DateTime.Now).TotalDays;
                if (totalDays <= 15)
                {
                    if ((int)Math.Round(totalDays) > 1)
                    {
                        message = string.Format(CultureInfo.CurrentCulture, TextResources.ServerEntityCertificateExpiring, (int)Math.Round(totalDays), "days");
                    }
                    else if (totalDays < 0)
                    {
                        message = TextResources.ServerCertificateExpired;
                    }
                    else
                    {
                        message = string.Format(CultureInfo.CurrentCulture, TextResources.ServerEntityCertificateExpiring, "1", "day");
                    }
                }
            }

            return message;
        }

        private double CheckCertificateExpiryDays()
        {
            // Negative once the date has passed.
            return (this.cerificateExpiryDate - DateTime.Now).TotalDays;
        }

        private void PushCertificateNotFoundNotification()
        {
            // Nothing is built when there are no subscribers.
            Action<string, string> handler = this.CertificateExpiryNotification;
            if (handler != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                X509Certificate2 rootCert = SecurityHelper.FetchCertificateBySerialNumber(StoreName.Root, ClientContext.Instance.ServerActiveRootSerialNumber);
                // The root part of the text reports either the root's expiry or its absence. A
                // root certificate more than 15 days from expiry adds nothing.
                string rootCertExpiryMessage = rootCert != null ? this.AddMessageForRootCertificate((rootCert.NotAfter - DateTime.Now).TotalDays) : string.Empty;
                string message = string.Format(CultureInfo.CurrentCulture, TextResources.CertificateNotFound);

                if (!string.IsNullOrEmpty(rootCertExpiryMessage))
                {
                    stringBuilder.Append(rootCertExpiryMessage);
                    stringBuilder.AppendLine();
                }
                else if (rootCert == null)
                {
                    stringBuilder.Append(string.Format(CultureInfo.CurrentCulture, TextResources.RootCertificateNotFound));
                    stringBuilder.AppendLine();
                }

                if (!string.IsNullOrEmpty(message))
                {
                    stringBuilder.Append(message);
                    stringBuilder.AppendLine();
                }

                if (stringBuilder.Length > 0)
                {
                    string header = string.Format(CultureInfo.CurrentCulture, HDCSResources.AdminMessageForClient, BrandingResourceMapper.ProductName);
                    string footer = string.Format(CultureInfo.CurrentCulture, "{0}.", header);

                    // Sent with the same header-plus-period footer as the other certificate
                    // messages.
                    handler(stringBuilder.ToString(), footer);
                }
            }
        }

        /// <summary>
        /// Called to dispose ClientHost
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize after the release step stops the finalizer from running
            // Dispose(false) again.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by the <see cref="ClientHost"/>
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the polling timer is released. The disposing flag is not consulted, so the
            // finalizer path disposes the timer as well.
            if (!this.disposed)
            {
               if (this.certificatePollTimer != null)
               {
                   this.certificatePollTimer.Dispose();
               }
            }

            // Set unconditionally, so later calls do nothing.
            this.disposed = true;
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="ClientHost"/>.
        /// </summary>
        ~ClientHost()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            this.Dispose(false);
        }

        #region IServiceContainer Members
        /// <inheritdoc cref="System.ComponentModel.Design.IServiceProvider.GetService"/>
        public object GetService(Type serviceType)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.AddService(Type, object)"/>
        public void AddService(Type serviceType, object serviceInstance)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.AddService(Type, object, bool)"/>
        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.AddService(Type, object, bool)"/>
        public void AddService(Type serviceType, System.ComponentModel.Design.ServiceCreatorCallback callback)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.AddService(Type, object, bool)"/>
        public void AddService(Type serviceType, System.ComponentModel.Design.ServiceCreatorCallback callback, bool promote)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.RemoveService(Type)"/>
        public void RemoveService(Type serviceType)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc cref="System.ComponentModel.Design.IServiceContainer.RemoveService(Type, bool)"/>
        public void RemoveService(Type serviceType, bool promote)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Raised by the tool-agent task on a thread-pool thread with null arguments, before the
        /// ToolAgent is constructed.
        /// </summary>
        public event EventHandler PopulateHandles;
    }
}
