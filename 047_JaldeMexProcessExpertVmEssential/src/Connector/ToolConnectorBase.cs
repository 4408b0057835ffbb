#region Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using ManagedWinapi.Windows;
using NLog;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.ProcessExpert.VmEssentials.Vm;
using JaldeMex.ProcessExpert.RepositoryCache;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Connector
{
    #region HandleModalWindow
    /// <summary>
    /// Handler for a modal window notification.
    /// </summary>
    public delegate void HandleModalWindow(Process process, IntPtr windowHandle, IntPtr reserved, ref Boolean handled);
    #endregion

    /// <summary>
    /// Base class for the tool connectors running inside the Vm.
    /// </summary>
    public abstract class ToolConnectorBase : IToolConnector, IDisposable
    {
        #region Members
        /// <summary>
        /// Communication object.
        /// </summary>
        private ICommunicationService communicationObject;

        /// <summary>
        /// Communication object.
        /// </summary>
        private IToolConnectorService toolConnectorService;

        /// <summary>
        /// Ping Helper.
        /// </summary>
        private PingHelper pingHelper;

        /// <summary>
        /// Disposable handle.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Serializes Execute so only one command runs against the tool at a time; the lock covers
        /// the before, execute and after hooks but not the Finish call to the host.
        /// </summary>
        private readonly Object executeLock = new Object();

        /// <summary>
        /// Cleared on Release, so values stored here live only for one session of the connector.
        /// </summary>
        private readonly Dictionary<string, Object> sessionProperties = new Dictionary<string, Object>();

        private string startupStatus;
        /// <summary>
        /// Reported by IsPrepared; its documented values are 0 not prepared, 1 pre-prepared and 2
        /// prepared, though the setter accepts any int.
        /// </summary>
        private int isprepared;
        private Process process;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolConnectorBase" /> class.
        /// </summary>
        /// <param name="info">The infomation to configure this instance.</param>
        protected ToolConnectorBase(ConstructorInfo info)
        {
            // Every other member reads from info, so a null must fail here rather than as a
            // NullReferenceException later.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            VmInfo = info.VmInfo;
            Info = info.ToolInfo;
            Index = info.Index;
            InstanceNumber = info.InstanceNumber;
            Logger = info.Logger;
            TrialLicenseUsed = info.TrailLicenseUsed;
            IsLicenseTypeModified = info.IsLicenseTypeModified;

            // Starts empty so Release can always iterate it; derived classes and commands add
            // their cleanup actions here.
            ReleaseActions = new List<Action<ToolConnectorBase>>();
            TerminalSessionId = info.TerminalSessionId;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer passes false so Dispose skips pingHelper, which may already have been
        /// finalized or never created.
        /// </summary>
        ~ToolConnectorBase()
        {
            // Call Dispose with false.  Since we're in the
            // destructor call, the managed resources will be
            // disposed of anyway.
            Dispose(false);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Release managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Call Dispose with true.
            Dispose(true);

            // Once the managed part has been released the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // The disposed flag makes repeated Dispose calls harmless.
            if (!disposed)
            {
                if (disposing)
                {
                    // pingHelper is only created by Connect, so it is null for a connector that
                    // never connected.
                    pingHelper?.Dispose();
                }

                disposed = true;
            }
        }
        #endregion

        #region IToolConnector Members
        #region UnhandledModalWindow
        /// <summary>
        /// Gets/sets notification handler for new modal windows.
        /// </summary>
        public HandleModalWindow UnhandledModalWindow { get; set; }
        #endregion

        #region Identity
        /// <summary>
        /// Gets the identity of this connector.
        /// </summary>
        public string Identity { get; private set; }
        #endregion

        #region Tool
        /// <summary>
        /// Gets the tool information.
        /// </summary>
        public ToolInfo Info { get; private set; }
        #endregion

        #region VmInfo
        /// <summary>
        /// Gets the Vm information.
        /// </summary>
        public VmInfo VmInfo { get; private set; }
        #endregion

        #region Index
        /// <summary>
        /// Gets the index.
        /// </summary>
        public Int32 Index { get; private set; }
        #endregion

        #region InstanceNumber
        /// <summary>
        /// Gets the instance number.
        /// </summary>
        public Int32 InstanceNumber { get; private set; }
        #endregion

        #region Logger
        /// <summary>
        /// Gets the logger.
        /// </summary>
        public Logger Logger { get; private set; }
        #endregion

        #region FileTransferClient
        /// <summary>
        /// Gets the file transfer client.
        /// </summary>
        public IFileTransferClient FileTransferClient { get; private set; }
        #endregion

        #region WindowManager
        /// <summary>
        /// Contains all resources for control and management of windows.
        /// </summary>
        public IWindowManager WindowManager { get; private set; }
        #endregion

        #region ContentProvider
        /// <summary>
        /// Used to get obtain and cache content items like commands from the repository.
        /// </summary>
        public IProvider ContentProvider { get; private set; }
        #endregion

        #region Services
        /// <summary>
        /// Gets the services.
        /// </summary>
        public IServices Services { get; private set; }
        #endregion

        #region ReleaseActions
        /// <summary>
        /// Gets the actions run on release.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Suppression is ok here.")]
        public List<Action<ToolConnectorBase>> ReleaseActions { get; private set; }
        #endregion

        /// <summary>
        /// Gets a value indicating whether [trial license used].
        /// </summary>
        public Boolean TrialLicenseUsed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [license server change allowed].
        /// </summary>
        public Boolean IsLicenseTypeModified { get; private set; }

        /// <summary>
        /// Gets or sets process terminal session id.
        /// </summary>
        public Int32 TerminalSessionId { get; private set; }
        #region Execute
        /// <summary>
        /// This will be the main function for commands
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to catch all")]
        public virtual void Execute(ToolCommandBase cmd)
        {
            // The argument is checked before the lock is taken, so a null command never holds
            // executeLock and never reaches Finish.
            if (cmd == null)
            {
                throw new ArgumentNullException(@"cmd");
            }

            // The default result is taken up front so every catch block has an object to mark as
            // failed, even when the command throws before producing its own result.
            var result = cmd.InternalDefaultResult;
            var stopWatch = new Stopwatch();

            // lock on executeLock 
            lock (executeLock)
            {
                try
                {
                    // The command must know its connector before BeforeExecution runs, because
                    // overrides may use Connector.
                    cmd.InternalSetConnector(this);
                    // The transaction id is set for the stopwatch logging of this thread and is
                    // always reset in the finally block, so it does not leak into the next
                    // command.
                    StopwatchLogger.TransactionId = cmd.TransactionId;
                    // the BeforeExecution override gets to make change in our thread before we execute the command
                    cmd.InternalBeforeExecution();

                    // record the start time for the command so we can tell how long it took
                    stopWatch.Start();

                    // actually call the actual command
                    result = cmd.InternalExecute();

                    // stop the watch and set the duration in the result
                    stopWatch.Stop();
                    // The base Execute returns null, so a command that does not override it fails
                    // here with NullReferenceException, which lands in the general catch with the
                    // default result.
                    result.TimeElapsed = stopWatch.ElapsedMilliseconds;

                    // call the after so this base class get the chance to update itself with the result
                    cmd.InternalAfterExecution(result);
                }
                catch (COMException comEx)
                {
                    // COM failures get a fixed user-facing message in place of the exception text;
                    // the details go to the log only.
                    result.HasSucceeded = false;
                    result.Error = "Unable to perform the action in the Participant. Please contact JaldeMex support.";
                    // Logging happens before the possible rethrow, so the original COM exception
                    // is recorded even when a COMInteropException replaces it.
                    Logger.ErrorException("Exception", comEx);

                    // if the mockup app is attempting obey exceptions then throw a new one here
                    if (WindowManager.IsMockupMode && cmd.RaiseExceptionOnError)
                    {
                        // In mockup mode only commands that ask for it see the error as an
                        // exception; the general catch further down does not rethrow, so other
                        // failures still reach Finish.
                        throw new COMInteropException(result.Error);
                    }
                }
                catch (InvalidCastException castEx)
                {
                    // Cast failures report the full exception text as the error, unlike COM
                    // failures.
                    result.HasSucceeded = false;
                    result.Error = castEx.ToString();
                    Logger.ErrorException("Exception", castEx);

                    // if the mockup app is attempting obey exceptions then throw a new one here
                    if (WindowManager.IsMockupMode)
                    {
                        // In mockup mode this rethrows regardless of RaiseExceptionOnError, so
                        // Finish is never called for this command.
                        throw new COMInteropException("Unable to perform the action in the Participant. Please contact JaldeMex support.");
                    }
                }
                catch (InvalidComObjectException comobjEx)
                {
                    // A COM object detached from its runtime wrapper is handled like a cast
                    // failure: full text in the result, with a rethrow only in mockup mode.
                    result.HasSucceeded = false;
                    result.Error = comobjEx.ToString();
                    Logger.ErrorException("Exception", comobjEx);

                    // if the mockup app is attempting obey exceptions then throw a new one here
                    if (WindowManager.IsMockupMode)
                    {
                        throw new COMInteropException("Unable to perform the action in the Participant. Please contact JaldeMex support.");
                    }
                }
                catch (Exception ex)
                {
                    // Any other exception becomes a failed result and is not logged, so
                    // ex.ToString in Error is the only record of it.
                    result = result ?? cmd.InternalDefaultResult;
                    result.HasSucceeded = false;
                    result.Error = ex.ToString();
                }
                finally
                {
                    // Runs on every path, including the mockup rethrows, so the transaction id
                    // never stays set after a command.
                    StopwatchLogger.TransactionId = Guid.Empty;
                }
            }

            // Reports the result outside the lock, so a slow host call does not block the next
            // command; it is skipped when a mockup rethrow leaves the method. It is sent from
            // another thread: Mono's duplex client runs a callback on the thread that reads the
            // channel, so a call made within the callback would never read its reply.
            System.Threading.ThreadPool.QueueUserWorkItem(state => toolConnectorService.Finish(Identity, result));
        }

        #endregion

        #region Release
        /// <summary>
        /// Runs the last wishes list, resets size and removes logging.
        /// </summary>
        public virtual void Release()
        {
            // run all last wish actions
            foreach (var releaseAction in ReleaseActions)
            {
                // Actions run in the order they were added; if one throws, the rest do not run and
                // the list is not cleared.
                releaseAction(this);
            }

            // empty the last wishes list
            ReleaseActions.Clear();
            // Session properties are cleared here, so they do not carry over into the next use of
            // this connector.
            sessionProperties.Clear();

            // clear the windows and request minimum size for when window manager is
            // told to request a new window
            WindowManager.ClearWindows();
            // Resets to 640 by 480 so the next window request starts from a known minimum size.
            WindowManager.MinimumSize(640, 480);
            // Release always reports success to the host once cleanup completes.
            toolConnectorService.Finish(Identity, new ToolCommandResultBase { HasSucceeded = true });
        }
        #endregion

        #region DisplayInfo
        /// <summary>
        /// Returns the DisplayInfo with the size and location of the tools display area.
        /// </summary>
        /// <returns>
        /// A TTools DisplayInfo with the size and location of the tools display area..
        /// </returns>
        public DisplayInfo DisplayInfo()
        {
            // This needs Assign to have run; after Unassign WindowManager is null.
            return WindowManager.DisplayInfo;
        }
        #endregion

        #region ResizeDisplayArea
        /// <summary>
        /// Requests new window sizes.
        /// </summary>
        /// <param name="requestedWidth">Requested width.</param>
        /// <param name="requestedHeight">Requested height.</param>
        /// <returns>New display info.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to catch all exceptions")]
        public DisplayInfo ResizeDisplayArea(Int32 requestedWidth, Int32 requestedHeight)
        {
            // Keeps the current display info as the fallback, so a failed resize returns the
            // unchanged size and not null.
            var currentDisplayInfo = WindowManager.DisplayInfo;

            try
            {
                currentDisplayInfo = WindowManager.RequestNewSize(requestedWidth, requestedHeight);
            }
            catch (Exception ex)
            {
                // The error goes both to the console and to the log; the caller only sees the
                // unchanged size.
                ConsoleManager.WriteToConsole(ex.ToString(), Logger);
                Logger.ErrorException("resize", ex);
            }

            return currentDisplayInfo;
        }
        #endregion

        #region GetIdentity
        /// <summary>
        /// Gets the identity.
        /// </summary>
        /// <returns>The identity.</returns>
        public String GetIdentity()
        {
            return Identity;
        }
        #endregion

        #region AskToSendAlive
        /// <summary>
        /// Asks to send alive.
        /// </summary>
        public void AskToSendAlive()
        {
            // send back a name (from another thread, as Finish is sent)
            System.Threading.ThreadPool.QueueUserWorkItem(state => toolConnectorService.Verify(Identity));
        }
        #endregion

        /// <summary>
        /// Check the memory and restart participants if memory occupied is >threshold(4GB).
        /// </summary>
        public virtual void CheckParticipantProcessMemoryAndRestart()
        {
        }

        /// <summary>
        /// Resets parent windows handles back to host for cameos so they may keep their displays.
        /// </summary>
        public virtual void ResetWindowParent()
        {
            // for participants additional Cameo tools need to get their parent window handle back to vmhost so display still works fine
        }

        #region PrepareAfterCanExecute
        /// <summary>
        /// Special Prepare Method To be Called after Can Execute has been called i.e. 
        /// when job is prepared  and closed done after the can execute has been executed.
        /// </summary>
        public virtual void PrepareAfterCanExecute()
        {
        }
        #endregion

        #region IUpdateDisplayInfo Implementation ~ UpdateDisplayInfo
        /// <summary>
        /// Updates display info.
        /// </summary>
        public void UpdateDisplayInfo()
        {
            // Pushes the current display info to the host; this needs both Connect and Assign to
            // have run.
            toolConnectorService.UpdateDisplayInfo(Identity, DisplayInfo());
        }
        #endregion IUpdateDisplayInfo Implementation ~ UpdateDisplayInfo

        #region SendEvent
        /// <summary>
        /// Methiod to send an event back to the client side connector.
        /// </summary>
        /// <param name="toolEvent">The tool event.</param>
        public void SendEvent(ToolEventBase toolEvent)
        {
            toolConnectorService.SendEvent(Identity, toolEvent);
        }
        #endregion

        #region IAutoTest Implementation ~ PerformAutoTest
        /// <summary>
        /// Runs an auto test.
        /// </summary>
        public virtual void PerformAutoTest()
        {
            // Override to provide implementation.
        }
        #endregion IAutoTest Implementation ~ PerformAutoTest

        #region IVersion Implementation ~ ValidateParticipantVersion
        /// <summary>
        /// Validates the participant version.
        /// </summary>
        /// <returns>The result of the validation.</returns>
        public virtual bool ValidateParticipantVersion()
        {
            return true;
        }

        #endregion IVersion Implementation ~ ValidateParticipantVersion

        #region IToolConnector Implementation

        /// <summary>
        /// Get/set process associated with this connector.
        /// </summary>
        public Process Process
        {
            // The setter wires an exit watcher on each new process.
            get { return process; }
            set
            {
                process = value;
                // Fired with false on every assignment, including null, to say the process has
                // changed.
                ProcessUpdated?.Invoke(false);
                if (process != null)
                {
                    // Exited fires only when EnableRaisingEvents is true.
                    process.EnableRaisingEvents = true;
                    // The handler is declared before it is assigned so the lambda can refer to
                    // itself and unsubscribe.
                    EventHandler exitHandler = null;
                    exitHandler = (sender, args) =>
                    {
                        // The handler fires at most once and then removes itself; it reports true
                        // only when the exited process is still the current one.
                        var exitedProcess = sender as Process;
                        if (exitedProcess != null)
                        {
                            if (ReferenceEquals(exitedProcess, process))
                            {
                                ProcessUpdated?.Invoke(true);
                            }
                            // ReSharper disable once AccessToModifiedClosure
                            exitedProcess.Exited -= exitHandler;
                        }
                    };
                    // The lambda unsubscribes from the process that raised the event, whichever
                    // one the field holds when the exit fires.
                    process.Exited += exitHandler;
                }
            }
        }
        /// <summary>
        /// Get/Set for process update action.
        /// </summary>
        public Action<bool> ProcessUpdated { get; set; }

        #region OnUnhandledModalWindow
        /// <summary>
        /// Notified when new modal window appears unexpectedly.
        /// </summary>
        /// <param name="process">Process that triggered the window.</param>
        /// <param name="windowHandle">Window handle.</param>
        /// <param name="reserved">Reserved for future use - currently zero.</param>
        /// <param name="handled">true if the modal window was handled,
        /// false otherwise (default). Set to false to trigger a Vm fault
        /// if the modal window was not handled.</param>
        [SuppressMessage(
        "Microsoft.Design",
        "CA1045:DoNotPassTypesByReference",
        MessageId="3#",
        Justification="fine here")]
        public void OnUnhandledModalWindow(Process process, IntPtr windowHandle, IntPtr reserved, ref Boolean handled)
        {
            // The delegate is copied first so a concurrent reassignment cannot make it null
            // between the check and the call.
            var handler = UnhandledModalWindow;

            if (handler != null)
            {
                // handled is passed by ref so the subscriber's decision reaches the caller; with
                // no subscriber it keeps the caller's value.
                handler(process, windowHandle, reserved, ref handled);
            }
        }
        #endregion
        #region Connect
        /// <summary>
        ///  Connect to the Communication Object.
        /// </summary>
        /// <param name="toolCreator">The Tool Creator.</param>
        /// <param name="serverAddress">Address of the Communication Server.</param>
        /// <param name="machineName">Host Machine Name.</param>
        /// <param name="vmIndex">Vm Index.</param>
        /// <param name="heartbeat">Heartbeat in seconds.</param>
        public void Connect(string toolCreator, string serverAddress, string machineName, Int32 vmIndex, Int32 heartbeat)
        {
            // Identity must be set before Register and PingHelper, since both use it.
            Identity = Constants.ToolIdentity(toolCreator, machineName, Info.ToString(), Index, TerminalSessionId);

            communicationObject = new CommunicationServiceObject();
            // heartbeat is in seconds: 30 gives a 0:00:30 TimeSpan.
            communicationObject.InitializeProxyFactory(serverAddress, new TimeSpan(0, 0, heartbeat));

            // Passing this as the callback lets the host call back into this connector, for
            // example Verify through AskToSendAlive.
            toolConnectorService = communicationObject.GetServiceWithCallback<IToolConnectorService, IToolConnector>(this);

            // Register comes before pinging starts, so the first ping arrives for an identity the
            // host already knows.
            toolConnectorService.Register(Identity);

            // Converts seconds to milliseconds: a heartbeat of 30 gives 30000.
            var pingIntervalMilliseconds = 1000 * heartbeat;
            pingHelper = new PingHelper(toolConnectorService, pingIntervalMilliseconds, Identity);
            pingHelper.Start();
        }
        #endregion

        #region Assign
        /// <summary>
        /// Method to extract a list of ConnectorParameters out of the vm
        /// This will allow the system to determine which resources are available to 
        /// be connected to its tool agent.
        /// </summary>
        /// <param name="fileTransferClient">File transfer client.</param>
        /// <param name="contentProvider">Content provider.</param>
        /// <param name="windowManager">Window manager.</param>
        /// <param name="services">Managed VMs.</param>
        public void Assign(IFileTransferClient fileTransferClient, IProvider contentProvider, IWindowManager windowManager, IServices services)
        {
            // Execute, Release and the file methods all depend on these members, so Assign must
            // come before them.
            FileTransferClient = fileTransferClient;
            ContentProvider = contentProvider;
            WindowManager = windowManager;
            Services = services;
        }
        #endregion

        #region Unassign
        /// <summary>
        /// Unassigns the managed Vm and breaks the relationship between this instance and the
        /// Vm.
        /// </summary>
        public void Unassign()
        {
            // After this, WindowManager and FileTransferClient are null, so Release, Execute's
            // mockup checks and the file transfers would throw.
            FileTransferClient = null;
            ContentProvider = null;
            WindowManager = null;
            Services = null;
        }
        #endregion

        ///<Summary>
        /// Disconnect the Connector.
        ///</Summary>
        public Boolean Disconnect()
        {
            // Returns false without doing anything when the connector was never connected.
            bool success = false;
            // cycle down the services
            if (toolConnectorService != null)
            {
                // Pinging stops before unregistering, so no ping goes out for an identity the host
                // has already dropped.
                FileTransferClient = null;
                pingHelper.Stop();
                toolConnectorService.Unregister(Identity);
                // Clearing the service makes a second Disconnect do nothing.
                toolConnectorService = null;
                communicationObject.Shutdown();
                // Success reflects only the result of the derived StopConnector.
                success = StopConnector();
            }
            // Always clears the callback, even when not connected, so no further process
            // notifications are sent.
            ProcessUpdated = null;
            return success;
        }

        #region UploadFileToTemp
        /// <summary>
        /// upload a file to the windows temp folder.
        /// </summary>
        /// <param name="vmSideFilepath">vm file path.</param>
        /// <returns>The server file path.</returns>
        public String UploadFileToTemp(String vmSideFilepath)
        {
            return UploadFileToTemp(vmSideFilepath, true, null);
        }

        /// <summary>
        /// upload a file to the windows temp folder.
        /// </summary>
        /// <param name="vmSideFilepath">vm file path.</param>
        /// <param name="deleteAfterTransfer">if set to <c>true</c> [delete after transfer].</param>
        /// <returns>
        /// The server file path.
        /// </returns>
        public String UploadFileToTemp(String vmSideFilepath, Boolean deleteAfterTransfer)
        {
            return UploadFileToTemp(vmSideFilepath, deleteAfterTransfer, null);
        }

        /// <summary>
        /// upload a file to the windows temp folder.
        /// </summary>
        /// <param name="vmSideFilepath">vm file path.</param>
        /// <param name="deleteAfterTransfer">if set to <c>true</c> [delete after transfer].</param>
        /// <param name="requestedExtension">The requested extension of file name.</param>
        /// <returns>
        /// The server file path.
        /// </returns>
        public String UploadFileToTemp(String vmSideFilepath, Boolean deleteAfterTransfer, String requestedExtension)
        {
            // When no extension is given, the local file's own extension is kept, for example
            // ".xml" for "a.xml".
            if (string.IsNullOrEmpty(requestedExtension))
            {
                requestedExtension = Path.GetExtension(vmSideFilepath);
            }

            // Uploads to the "$Temp" known folder with no relative path; the returned server path
            // is a new name chosen by the server.
            var serverFilepath = FileTransferClient.PutFileNewName(vmSideFilepath, "$Temp", string.Empty, requestedExtension);

            if (deleteAfterTransfer)
            {
                // The local file is deleted only after PutFileNewName has returned; if the upload
                // throws, the file stays.
                File.Delete(vmSideFilepath);
            }

            return serverFilepath;
        }
        #endregion

        #region DownloadFileToTemp
        /// <summary>
        /// download a file to the windows temp folder.
        /// </summary>
        /// <param name="serverFilepath">The server file path.</param>
        /// <returns>
        /// The vm file path.
        /// </returns>
        public String DownloadFileToTemp(String serverFilepath)
        {
            return DownloadFileToTemp(serverFilepath, null);
        }

        /// <summary>
        /// download a file to the windows temp folder.
        /// </summary>
        /// <param name="serverFilepath">The server file path.</param>
        /// <param name="requestedExtension">The requested extension of file name.</param>
        /// <returns>
        /// The vm file path.
        /// </returns>
        public String DownloadFileToTemp(String serverFilepath, String requestedExtension)
        {
            // An empty server path returns an empty string and downloads nothing.
            var vmFilepath = String.Empty;

            if (!string.IsNullOrEmpty(serverFilepath))
            {
                if (string.IsNullOrEmpty(requestedExtension))
                {
                    requestedExtension = Path.GetExtension(serverFilepath);
                }

                // A GUID name avoids collisions in the temp folder, for example "<guid>.xml".
                vmFilepath = Path.Combine(Folders.Temporary, Guid.NewGuid() + requestedExtension);

                // "$Absolute" tells the transfer client that the server path is a full path and
                // not one relative to a known folder.
                FileTransferClient.GetFile(vmFilepath, "$Absolute", serverFilepath);
            }

            return vmFilepath;
        }
        #endregion
        #region GetSessionProperty
        /// <summary>
        ///  Gets the session  property.
        /// </summary>
        /// <typeparam name="T">Propert Type.</typeparam>
        /// <param name="name">The property name.</param>
        /// <returns>The string property value.</returns>
        public T GetSessionProperty<T>(string name)
        {
            // Throws KeyNotFoundException for a missing name and InvalidCastException when the
            // stored type does not match T.
            return (T)sessionProperties[name];
        }

        /// <summary>
        /// Gets the collection of session properties.
        /// </summary>
        /// <returns>All session properties.</returns>
        public Dictionary<string, object> GetAllSessionProperty()
        {
            // Returns the live dictionary, not a copy, so changes by callers affect this
            // connector.
            return sessionProperties;
        }

        #endregion

        #region SetSessionProperty

        /// <summary>
        ///  Set the session property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="value">The property value.</param>
        public void SetSessionProperty<T>(string name, T value)
        {
            // Overwrites any existing value under the same name.
            sessionProperties[name] = value;
        }

        #endregion

        #region Remove Session Property

        /// <summary>
        ///  Remove the session property.
        /// </summary>
        /// <param name="name">The property name.</param>
        public void RemoveSessionProperty(string name)
        {
            // Removing a name that is not present does nothing.
            if (sessionProperties.ContainsKey(name))
            {
                sessionProperties.Remove(name);
            }
        }

        #endregion
        #region GetParticipantWindowHandle

        /// <summary>
        ///  Gets participant Window Handle.
        /// </summary>
        /// <returns>Window Handle.</returns>
        public virtual IntPtr GetParticipantWindowHandle()
        {
            return IntPtr.Zero; // return IntPtr.Zero if no window needs to be captured.
        }

        #endregion

        #region ParticipantProcessId
        /// <summary>
        /// Default in base class.
        /// </summary>
        /// <returns> 0.</returns>
        public virtual int ParticipantProcessId()
        {
            return 0;
        }
        #endregion


        #region GetActiveParticipantWindowHandle
        /// <summary>
        /// Get Active Window Handle.
        /// </summary>
        /// <param name="windowId">The windows id to capture.</param>
        /// <param name="window">The application window to capture.</param>
        /// <returns>Participant Window Handle.</returns>
        public virtual IntPtr GetActiveParticipantWindowHandle(int windowId, SystemWindow window = null)
        {
            return IntPtr.Zero; // return IntPtr.Zero if no windows needs to be captured.
        }
        #endregion

        #region CloseWindowHandle  

        /// <summary>
        ///  Close Participant Window Handle.
        /// </summary>  
        public virtual void Close()
        {
        }
        #endregion
        #region MockMethods
        /// <summary>
        /// Verifies that the process can be executed on the given target computer to determine the software is compatible with the target environment.
        /// </summary>
        /// <param name="checkallSessions"> Boolean indicating if can execute need to be checked for all active sessions.</param>
        /// <returns>The result.</returns>
        /// <remarks> Prior to this, will be calling IsPreparedRequired to determine if the tool would require a can execute to be called.</remarks>
        public virtual String CanExecute(bool checkallSessions = false)
        {
            return String.Empty;
        }

        /// <summary>
        /// Returns a boolean indicating if preparation check is required for this Tool type.
        /// </summary>
        /// <returns>
        /// Boolean true if preparation check is required otherwise false.
        /// </returns>
        public virtual bool PreparationCheckRequired()
        {
            return false;
        }

        /// <summary>
        /// Checks if ToolConnector to be prepared.
        /// </summary>
        /// <param name="serverAddress">The machine name.</param>
        /// <param name="machineName">The server address.</param>
        /// <param name="heartbeat">The heartbeat.</param>
        /// <param name="toolType">The tool type.</param>
        /// <param name="identity">The identity.</param>
        /// <returns>True, if To be prepared for another tool of same type otherwise False.</returns>
        public bool CanToolConnectorPrepare(string serverAddress, string machineName, int heartbeat, string toolType, string identity)
        {
            // Creates the channel lazily when called before Connect; it does not register, so
            // Identity stays unset.
            if (communicationObject == null)
            {
                communicationObject = new CommunicationServiceObject();
                communicationObject.InitializeProxyFactory(serverAddress, new TimeSpan(0, 0, heartbeat));

                toolConnectorService = communicationObject.GetServiceWithCallback<IToolConnectorService, IToolConnector>(this);
            }

            var toBePrepared = true;

            if (PreparationCheckRequired())
            {
                // Preparation is needed only when no tool with this identity is already
                // registered; without a required check it is always true.
                toBePrepared = !toolConnectorService.IsRegisterted(toolType, machineName, identity);
            }

            return toBePrepared;
        }
        /// <summary>
        /// Determines whether [is other tool type preparing] [the specified server address].
        /// </summary>
        /// <param name="serverAddress">The server address.</param>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="heartbeat">The heartbeat.</param>
        /// <param name="toolType">Type of the tool.</param>
        /// <param name="identity">The identity.</param>
        /// <returns><c>true</c> if [is other tool type preparing] [the specified server address]; otherwise, <c>false</c>.</returns>
        public bool IsOtherToolTypePreparing(string serverAddress, string machineName, int heartbeat, string toolType, string identity)
        {
            if (communicationObject == null)
            {
                communicationObject = new CommunicationServiceObject();
                communicationObject.InitializeProxyFactory(serverAddress, new TimeSpan(0, 0, heartbeat));

                toolConnectorService = communicationObject.GetServiceWithCallback<IToolConnectorService, IToolConnector>(this);
            }

            var otherToolTypePreparing = false;

            // The other-type check only runs when this tool type does not need its own preparation
            // check; otherwise the answer is always false.
            if (!PreparationCheckRequired())
            {
                otherToolTypePreparing = toolConnectorService.IsOtherToolTypePreparing(toolType, machineName, identity);
            }

            return otherToolTypePreparing;
        }

        /// <summary>
        /// Sets window handles for filtered windows.
        /// </summary>
        /// <param name="handle1">filtered window 1 handle.</param>
        /// <param name="handle2">filtered window 2 handle.</param>
        public virtual void SetWindowHandles(IntPtr handle1, IntPtr handle2)
        {
        }

        /// <summary>
        /// Method to request need for clean up of participants.
        /// </summary>
        /// <returns>true, if some clean up is required else false.</returns>
        public virtual bool CleanUpRequired()
        {
            return false;
        }

        /// <summary>
        /// Method to perform participant clean up.
        /// </summary>
        public virtual void DoCleanUp()
        {
        }

        /// <summary>
        /// Used to get the status of the participant startup.
        /// </summary>
        /// <returns>Returns the current status of the participant startup.</returns>
        public string GetPrepStageStatus()
        {
            return startupStatus;
        }

        /// <summary>
        /// Method to set the participant prep stage status and whether participant was prepared/pre-prepared successfully.
        /// </summary>
        /// <param name="status">The status of participant prepare </param>
        /// <param name="isprepared">Indicating if the participant was prepared/pre-prepared successfully. </param>
        public void SetPreparationStageStatus(string status, int isprepared)
        {
            startupStatus = status;
            this.isprepared = isprepared;
        }
        /// <summary>
        /// Used to get the current Prepare status of Tool.
        /// </summary>
        /// <returns>0 for not prepared, 1 for pre-prepared and 2 for prepared.</returns>
        public int IsPrepared()
        {
            return isprepared;
        }

        /// <summary>
        /// Abstract Method to prepare the the participant.
        /// </summary>
        /// <param name="inNormalMode">if set to <c>true</c> [in normal mode].</param>
        /// <param name="handle1">The first handle.</param>
        /// <param name="handle2">The second handle.</param>
        /// <returns>
        /// Boolean indicating if Prepartion was successfull.
        /// </returns>
        public abstract bool PreparationStage(bool inNormalMode, IntPtr handle1, IntPtr handle2);

        /// <summary>
        /// Method to start clean up process of connecting to the host and executing needed commands.
        /// </summary>
        /// <returns>true, if the connector dissconnects and shutdowns properly else false.</returns>
        public abstract bool StopConnector();

        #endregion

        #endregion IToolConnector Implementation

    }
}
#endregion
