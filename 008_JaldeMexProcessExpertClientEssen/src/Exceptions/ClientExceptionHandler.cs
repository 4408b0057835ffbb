/*
 * Turns exceptions and server faults into log entries and user messages for the WPF client. Handle
 * logs each non-null exception and drops ignored or benign types. It promotes low-level runtime
 * failures to Fatal and picks a message and icon by type and severity. HandleException then queues
 * a message box on the UI dispatcher, shutting the application down on Fatal. A
 * service-unavailable exception first loads the client configuration file, from which Read takes
 * the server address for the message. The static HandleFault path shows server faults directly on
 * the UI thread, while GetLogLevel maps severities to log levels.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Branding;
    using CommonResources.Resources;
    using ExceptionHandler;
    using FoundationEssentials.FaultContracts;
    using FoundationUtils;
    using FoundationUtils.Configuration;
    using ServiceCommunication;
    using UIFramework;
    using UIFramework.Helpers;

    /// <summary>
    ///     Client exception handler.
    /// </summary>
    public class ClientExceptionHandler : IExceptionHandler
    {
        /// <summary>
        ///     The ignored exceptions.
        /// </summary>
        private readonly System.Collections.Generic.List<Type> ignoredExceptions = new System.Collections.Generic.List<Type>();

        /// <summary>
        ///     The logger
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        ///     The UI thread dispatcher
        /// </summary>
        private readonly Dispatcher mainUiThreadDispatcher;

        /// <summary>
        ///     The config file
        /// </summary>
        private IConfiguration configuration;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientExceptionHandler" /> class.
        /// </summary>
        /// <param name="mainUiDispatcher">The main UI dispatcher.</param>
        /// <param name="logger">The logger.</param>
        public ClientExceptionHandler(Dispatcher mainUiDispatcher, ILogger logger)
        {
            // The dispatcher is required because every user message from Handle is queued on it.
            if (mainUiDispatcher == null)
            {
                throw new ArgumentNullException("mainUiDispatcher");
            }

            this.mainUiThreadDispatcher = mainUiDispatcher;
            this.logger = logger;
        }

        /// <summary>
        ///     Gets or sets the server ip.
        /// </summary>
        /// <value>
        ///     The server ip.
        /// </value>
        public string ServerIp { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="ClientExceptionHandler" /> is canceled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if canceled; otherwise, <c>false</c>.
        /// </value>
        public bool Canceled { get; set; }

        /// <summary>
        ///     Handle the exception and severity
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="severity">The severity.</param>
        public void Handle(Exception ex, ExceptionSeverity severity)
        {
            if (ex == null)
            {
                return;
            }

            // Logging happens before any filtering, so ignored, thread-abort and None-severity
            // exceptions are still written to the log at the level GetLogLevel gives.
            this.logger.LogException(GetLogLevel(severity), ex.Message, ex);

            // Ignore registered exception types
            if (this.ignoredExceptions.Any(t => ex.GetType() == t))
            {
                // The match compares exact runtime types, so a subclass of a registered type is
                // not ignored, and inner exceptions are not checked against this list.
                return;
            }

            // Ignore ThreadAbortException
            if (ex is ThreadAbortException || ex.InnerException is ThreadAbortException)
            {
                return;
            }

            // Ignore ViewModelFactoryDisposedException
            if (ex is ViewModelFactoryDisposedException ||
                ex.InnerException is ViewModelFactoryDisposedException)
            {
                return;
            }

            // Make fatal
            if ((ex is SEHException) || (ex.InnerException is SEHException) ||
                (ex is AccessViolationException) || (ex.InnerException is AccessViolationException) ||
                (ex is StackOverflowException) || (ex.InnerException is StackOverflowException) ||
                (ex is OutOfMemoryException) || (ex.InnerException is OutOfMemoryException))
            {
                // This promotion comes before the None check below, so these failures are shown
                // and end the application even when reported with severity None. Only one level of
                // InnerException is examined.
                severity = ExceptionSeverity.Fatal;
            }

            // Apart from the promoted types above, None means log only, and nothing is shown.
            if (severity == ExceptionSeverity.None)
            {
                return;
            }

            if ((ex is ServiceNotAvailableException) || (ex.InnerException is ServiceNotAvailableException))
            {
                // The config file is chosen from the directory of the executing assembly: a path
                // containing either operation client spelling selects that client's file, and any
                // other path selects the engineering client's file.
                var configApplicationPath = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
                var configFileName =
                    configApplicationPath.Contains("OperationClient") ||
                    configApplicationPath.Contains("Operation Client")
                        ? "OperationClient.exe.config"
                        : "EngineeringClient.exe.config";
                // This is the only assignment of the configuration field, and Read depends on it,
                // so it must be set before Read runs.
                this.configuration = new ConfigurationFile(false, Path.Combine(configApplicationPath, configFileName));
                this.Read();
                // Shown with an exclamation icon and never shuts down, whatever the severity,
                // because this branch returns before the severity-based choice below.
                this.HandleException(string.Format(CultureInfo.CurrentCulture, TextResources.MsgServerNotAvailable, this.ServerIp), MessageBoxImage.Exclamation, false);
                return;
            }

            // General exception
            var extendedMessage = string.Format(
                CultureInfo.InvariantCulture,
                TextResources.MsgGenericErrorInfoWithParams,
                ex.Message,
                Environment.NewLine,
                Environment.NewLine);

            // Resource fault exception
            if (ex is ServerInternalFaultException && ((ServerInternalFaultException)ex).Fault is ResourceFault)
            {
                // A resource fault shows only its own message text rather than the generic wrapper
                // text. It also returns before the Error and Fatal handling, so it never shuts the
                // application down.
                this.HandleException(ex.Message, MessageBoxImage.Asterisk, false);
                return;
            }

            // From here, Warning and any other remaining severity keep the warning icon, Error
            // switches to the error icon, and Fatal also appends the terminating notice and
            // requests shutdown.
            var messageImage = MessageBoxImage.Warning;
            var shutDown = false;

            if (severity == ExceptionSeverity.Error)
            {
                messageImage = MessageBoxImage.Error;
            }

            if (severity == ExceptionSeverity.Fatal)
            {
                extendedMessage = extendedMessage + Environment.NewLine + TextResources.MsgAppTerminating;
                messageImage = MessageBoxImage.Error;
                shutDown = true;
            }

            this.HandleException(extendedMessage, messageImage, shutDown);
        }

        /// <summary>
        ///     Reads the configuration file to get config values.
        /// </summary>
        public void Read()
        {
            // The address is split on slash and colon with empty pieces dropped. For example, text
            // made of a scheme, a host name and port 8000 joined by those characters gives the
            // pieces scheme, host, 8000, so index 1 is the host and index 2 the port. Fewer than
            // three pieces throw IndexOutOfRangeException, and a non-numeric port throws
            // FormatException, both out of Handle.
            var clientAddressSection = this.configuration.GetParameterValue(TextResources.ClientNode, TextResources.AddressParameter);
            var ipaddress = clientAddressSection.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[1];
            var portAddress = int.Parse(clientAddressSection.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[2], CultureInfo.CurrentCulture);

            this.ServerIp = ipaddress + portAddress;
            this.Canceled = true;
        }

        /// <summary>
        ///     Handles the exception and shows it to the user.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="image">The image.</param>
        /// <param name="shutdown">if set to <c>true</c> [shutdown].</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        private void HandleException(string message, MessageBoxImage image, bool shutdown)
        {
            // On the fatal path, a minidump is written on the calling thread first. The message
            // and the shutdown then run on the UI thread at Normal priority, and this method
            // returns without waiting for them.
            if (shutdown)
            {
                MiniDumpManager.Instance.CreateMiniDump();
                this.mainUiThreadDispatcher.InvokeAsync(
                    () =>
                    {
                        // If showing the message or shutting down throws, the process ends
                        // immediately through FailFast instead of re-entering exception handling.
                        try
                        {
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, message, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, image, MessageBoxResult.OK);
                            Application.Current.Shutdown(0);
                        }
                        catch
                        {
                            Environment.FailFast("Exception during exception handling!");
                        }
                    },
                    DispatcherPriority.Normal);
                return;
            }

            try
            {
                // Non-fatal messages are queued at Background priority, and the call returns at
                // once. The try covers only the queueing, since the delegate runs later on the UI
                // thread.
                this.mainUiThreadDispatcher.InvokeAsync(
                    () =>
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, message, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, image, MessageBoxResult.OK),
                    DispatcherPriority.Background);
            }
            catch (Exception ex)
            {
                // A failure to queue the message is only logged at Trace level and is not shown to
                // the user.
                this.logger.LogException(LogLevel.Trace, "Exception during exception handling", ex);
            }
        }

        /// <summary>
        ///     Handles the server internal exceptions sent from client
        /// </summary>
        /// <param name="fault">The fault.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        public static void HandleFault(ServerInternalFault fault)
        {
            // Off the UI thread, the method re-enters itself through a synchronous
            // Dispatcher.Invoke, so the caller blocks until the fault has been handled on the UI
            // thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action(() => HandleFault(fault)));
                return;
            }

            try
            {
                // Fault checks run in this order: concurrent usage, suspended data access, entity
                // not found, then entity load failure. The first match wins, so a subtype of an
                // earlier checked fault takes that branch, and any other fault shows its own
                // message with an asterisk icon.
                var concurrentUsageFault = fault as ConcurrentUsageFault;
                if (concurrentUsageFault != null)
                {
                    ShowConcurrentUsageFault(concurrentUsageFault);
                    return;
                }

                var dataAccessSuspendedFault = fault as DataAccessSuspendedFault;
                if (dataAccessSuspendedFault != null)
                {
                    ShowErrorDialog(dataAccessSuspendedFault);
                    return;
                }

                // For this fault and the entity load fault below, the fault's own message is
                // replaced by a fixed resource text.
                if (fault is EntityNotFoundFault)
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.EntityNotFoundMessage, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return;
                }

                if (fault is RequestMessageEntityLoadFault)
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.OperationCouldNotBePerformedMessage, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return;
                }

                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, fault.Message, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
            }
            catch (Exception implicitEx)
            {
                // Any failure while showing a fault goes to the registered handler with severity
                // None. With this class as the handler, that means it is logged at Trace and
                // nothing is shown unless it is one of the promoted fatal types.
                ClientContext.Instance.ExceptionHandler.Handle(implicitEx, ExceptionSeverity.None);
            }
        }

        /// <summary>
        ///     Shows the concurrent usage fault.
        /// </summary>
        /// <param name="concurrentUsageFault">The fault.</param>
        public static void ShowConcurrentUsageFault(ConcurrentUsageFault concurrentUsageFault)
        {
            // Lock details built from the fault by ViewModelMessageServiceHelper are passed as
            // extra content, and no icon is shown.
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, concurrentUsageFault.EntityLockDetails.Message, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, ViewModelMessageServiceHelper.GetLockMessageBoxDetails(concurrentUsageFault, null));
        }

        /// <summary>
        ///     Shows the error dialog.
        /// </summary>
        /// <param name="fault">The fault.</param>
        public static void ShowErrorDialog(ServerInternalFault fault)
        {
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, fault.Message, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
        }

        /// <summary>
        ///     Gets the log level.
        /// </summary>
        /// <param name="severity">The severity.</param>
        /// <returns>A LogLevel corresponding to the given exception severity</returns>
        public static LogLevel GetLogLevel(ExceptionSeverity severity)
        {
            // Enum values not listed here fall back to Warn, the same level as the Warning case.
            switch (severity)
            {
                case ExceptionSeverity.None:
                    return LogLevel.Trace;

                case ExceptionSeverity.Warning:
                    return LogLevel.Warn;

                case ExceptionSeverity.Error:
                    return LogLevel.Error;

                case ExceptionSeverity.Fatal:
                    return LogLevel.Fatal;

                default:
                    return LogLevel.Warn;
            }
        }

        /// <summary>
        ///     Ignores the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void IgnoreException(Type exception)
        {
            // Duplicate registrations are harmless, because Handle only tests whether any entry
            // matches.
            this.ignoredExceptions.Add(exception);
        }
    }
}
