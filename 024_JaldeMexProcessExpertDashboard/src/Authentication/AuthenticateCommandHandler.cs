using System;
using System.Threading;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
using JaldeMex.ProcessExpert.FoundationServices.Authentication;

namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    /// <summary>
    /// Class to implement cross service events.
    /// </summary>
    public static class AuthenticateCommandHandler
    {
        #region Members

        /// <summary>
        /// Each thread is created once per process and can be started only once; calling
        /// StartListening a second time, or again after StopListening, throws ThreadStateException.
        /// These are foreground threads, so they keep the process alive until they are aborted.
        /// </summary>
        private static readonly Thread LockThread = new Thread(HandleLockCommand);
        private static readonly Thread UnlockThread = new Thread(HandleUnlockCommand);
        private static readonly Thread LogOffSuccessThread = new Thread(HandleLogOffSuccessCommand);
        private static readonly Thread CanLogOffThread = new Thread(HandleCanLogOffCommand);
        private static readonly Thread LogOffFailedThread = new Thread(HandleLogOffFailedCommand);
        private static readonly Thread LogOffMessageThread = new Thread(HandleLogOffMessageCommand);
        private static bool maintenanceMode;

        #endregion

        #region Public Methods

        /// <summary>
        /// Trigger Event for canloff, logoff, lock or unlock
        /// </summary>
        /// <param name="eventName">name of the event which we want to trigger</param>
        /// 
        public static void TriggerAuthenticate(string eventName)
        {
            // Names are compared exactly and case-sensitively; an unknown, null or empty name does
            // nothing and raises no error.
            if (eventName == "CanLogOff")
            {
                TriggerCanLogOffDashboard();
            }
            else if (eventName == "LogOffSuccess")
            {
                TriggerLogOffSuccessDashboard();
            }
            else if (eventName == "LogOffFailed")
            {
                TriggerLogOffFailedDashboard();
            }
            else if (eventName == "LogOffMessage")
            {
                TriggerLogOffMessageDashboard();
            }
            else if (eventName == "LockDashboard")
            {
                TriggerLockDashboard();
            }
            else if (eventName == "UnlockDashboard")
            {
                TriggerUnlockDashboard();
            }
        }

        /// <summary>
        /// Trigger Can logoff event for dashboard
        /// </summary>
        /// 
        private static void TriggerCanLogOffDashboard()
        {
            System.Threading.EventWaitHandle logOffEventHandle = null;
            try
            {
                // Only opens the handle, never creates it. If no dashboard has created the event
                // yet, the signal is dropped rather than queued. The opened handle is not disposed
                // here, unlike the client triggers further down.
                logOffEventHandle = System.Threading.EventWaitHandle.OpenExisting("canLogoffDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards. 
                return;
            }
            logOffEventHandle.Set();
        }

        /// <summary>
        /// Trigger logoff success event for dashboard
        /// </summary>
        /// 
        private static void TriggerLogOffSuccessDashboard()
        {
            System.Threading.EventWaitHandle logOffEventHandle = null;
            try
            {
                logOffEventHandle = System.Threading.EventWaitHandle.OpenExisting("logoffDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards. 
                return;
            }
            logOffEventHandle.Set();
        }

        /// <summary>
        /// Trigger logoff failed event for dashboard
        /// </summary>
        /// 
        private static void TriggerLogOffFailedDashboard()
        {
            System.Threading.EventWaitHandle logOffEventHandle = null;
            try
            {
                logOffEventHandle = System.Threading.EventWaitHandle.OpenExisting("logoffFailedDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards. 
                return;
            }
            logOffEventHandle.Set();
        }

        /// <summary>
        /// Trigger logoff message event for dashboard
        /// </summary>
        /// 
        private static void TriggerLogOffMessageDashboard()
        {
            System.Threading.EventWaitHandle logOffEventHandle = null;
            try
            {
                logOffEventHandle = System.Threading.EventWaitHandle.OpenExisting("logoffMsgDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards. 
                return;
            }
            logOffEventHandle.Set();
        }

        /// <summary>
        /// Trigger lock event for dashboard
        /// </summary>
        /// 
        private static void TriggerLockDashboard()
        {
            System.Threading.EventWaitHandle lockEventHandle = null;
            try
            {
                lockEventHandle = System.Threading.EventWaitHandle.OpenExisting("lockDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards.
                return;
            }
            lockEventHandle.Set();
        }

        /// <summary>
        /// Trigger Unlock event for dashboard
        /// </summary>
        /// 
        private static void TriggerUnlockDashboard()
        {
            System.Threading.EventWaitHandle lockEventHandle = null;
            try
            {
                lockEventHandle = System.Threading.EventWaitHandle.OpenExisting("unlockDashboardEvent");
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards. 
                return;
            }
            lockEventHandle.Set();
        }

        /// <summary>
        /// Update the authentication token locally when server status changed.
        /// </summary>
        /// <param name="authInfo">Authentication info to store for the local host.</param>
        public static void UpdateAuthenticationToken(AuthenticationInfo authInfo)
        {
            // Remove then Add replaces any existing token, where Add alone would throw
            // ArgumentException on a duplicate key. An indexer set would have the same effect in
            // one step. The dictionary is not locked here, so this is not atomic with respect to
            // other threads.
            if (UserAuthenticationService.AllTokens.ContainsKey("localhost"))
            {
                UserAuthenticationService.AllTokens.Remove("localhost");
            }
            UserAuthenticationService.AllTokens.Add("localhost", authInfo);
        }

        /// <summary>
        /// Checks if ongoing database operations are in progress.
        /// </summary>
        public static bool IsDatabaseOperationInProgress
        {
            // This is a plain auto-property with no synchronization; it is read and written across
            // threads without any locking.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the maintenance mode. If dashboard is 
        /// running sets the maintenance mode on dashboard too.
        /// </summary>
        public static bool MaintenanceMode
        {
            get => maintenanceMode;
            set
            {
                // The field is assigned before either propagation call, so the getter returns the
                // new value even if the calls below throw.
                maintenanceMode = value;
                AuthenticationHelper.SetMaintenanceModeState("localhost", value);

                // The dashboard is updated only when the service is not stopped; the local
                // AuthenticationHelper state above is updated in every case.
                ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() => DataExchangeHandler.SetMaintenanceModeState("localhost", value));
            }
        }

        /// <summary>
        /// Gets or sets whether or not a window is opening. This is a global that is accessible by all classes for the SystemServer.
        /// </summary>
        public static bool IsWindowLaunching { get; set; } = false;
        #endregion

        #region Public Event Handlers

        /// <summary>
        /// Occurs when [dashboard lock].
        /// </summary>
        public static event EventHandler LockDashboardEventHandler;

        /// <summary>
        /// Occurs when [dashboard unlock].
        /// </summary>
        public static event EventHandler UnlockDashboardEventHandler;

        /// <summary>
        /// Occurs when [dashboard can logoff].
        /// </summary>
        public static event EventHandler CanLogOffDashboardEventHandler;

        /// <summary>
        /// Occurs when [dashboard logoff message].
        /// </summary>
        public static event EventHandler LogOffMessageDashboardEventHandler;

        /// <summary>
        /// Occurs when [dashboard logoff success].
        /// </summary>
        public static event EventHandler<LogOffEventArgs> LogOffDashboardEventHandler;

        #endregion

        #region Public Method For TriggerEvents

        /// <summary>
        /// Starts the threads listening for dashboard authentication events.
        /// </summary>
        public static void StartListening()
        {
            LockThread.Start();
            UnlockThread.Start();
            LogOffSuccessThread.Start();
            CanLogOffThread.Start();
            LogOffFailedThread.Start();
            LogOffMessageThread.Start();
        }

        /// <summary>
        /// Aborts the threads listening for dashboard authentication events.
        /// </summary>
        public static void StopListening()
        {
            // Abort raises ThreadAbortException inside the blocked WaitOne. Calling it before
            // StartListening throws ThreadStateException for threads that have not been started.
            LockThread.Abort();
            UnlockThread.Abort();
            LogOffSuccessThread.Abort();
            CanLogOffThread.Abort();
            LogOffFailedThread.Abort();
            LogOffMessageThread.Abort();
        }

        /// <summary>
        /// Triggers a client log on.
        /// </summary>
        public static void TriggerLogOn()
        {
            try
            {
                // Opened and disposed on each call; once Set, the named event stays signalled even
                // after this handle is closed, as long as another process holds it open.
                using (System.Threading.EventWaitHandle logOnEventHandle = System.Threading.EventWaitHandle.OpenExisting("logOnClientsEvent"))
                {
                    logOnEventHandle.Set();
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards.
            }
        }

        /// <summary>
        /// Triggers a client lock.
        /// </summary>
        public static void TriggerLock()
        {
            try
            {
                using (System.Threading.EventWaitHandle lockEventHandle = System.Threading.EventWaitHandle.OpenExisting("lockClientsEvent"))
                {
                    lockEventHandle.Set();
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards.
            }
        }

        /// <summary>
        /// Triggers a client unlock.
        /// </summary>
        public static void TriggerUnlock()
        {
            try
            {
                using (System.Threading.EventWaitHandle unlockEventHandle = System.Threading.EventWaitHandle.OpenExisting("unlockClientsEvent"))
                {
                    unlockEventHandle.Set();
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created yet for dashboards.
            }
        }

        /// <summary>
        ///  Triggers a client log off.
        /// </summary>
        public static void TriggerLogOff()
        {
            try
            {
                // A missing handle means no client created the event, so the log-off is silently
                // skipped.
                using (System.Threading.EventWaitHandle logoffEventHandle = System.Threading.EventWaitHandle.OpenExisting("logoffClientsEvent"))
                {
                    logoffEventHandle.Set();
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                //event is not created if there are no clients connected.
            }
        }

        #endregion

        #region Private Handlers

        #region Lock Listeners

        /// <summary>
        /// Process lock events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleLockCommand()
        {
            System.Threading.EventWaitHandle lockEventHandle = CreateEventWaitHandle("lockDashboardEvent");
            while (true)
            {
                // WaitOne blocks this dedicated thread indefinitely; the handler below runs on
                // this thread, not on the UI thread, so subscribers that touch WPF or Forms
                // controls must marshal to their dispatcher.
                lockEventHandle.WaitOne();
                // Reset comes before the invoke, so a Set that arrives while subscribers are
                // running leaves the handle signalled and is handled on the next pass. If it came
                // after the invoke, that signal would be lost. Several Sets before the Reset still
                // collapse into a single notification.
                lockEventHandle.Reset();
                // The sender is null because the class is static. A subscriber that throws ends
                // this loop and its thread, and no later lock signals are delivered.
                LockDashboardEventHandler?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion

        #region Unlock Listeners

        /// <summary>
        /// Process unlock events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleUnlockCommand()
        {
            System.Threading.EventWaitHandle unlockEventHandle = CreateEventWaitHandle("unlockDashboardEvent");
            while (true)
            {
                unlockEventHandle.WaitOne();
                unlockEventHandle.Reset();

                UnlockDashboardEventHandler?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion

        #region CanLogOff Listeners

        /// <summary>
        /// Process can-logoff events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleCanLogOffCommand()
        {
            System.Threading.EventWaitHandle logoffEventHandle = CreateEventWaitHandle("canLogoffDashboardEvent");
            while (true)
            {
                logoffEventHandle.WaitOne();
                logoffEventHandle.Reset();
                CanLogOffDashboardEventHandler?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion

        #region LogOff Success Listeners

        /// <summary>
        /// Process logoffsuccess events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleLogOffSuccessCommand()
        {
            System.Threading.EventWaitHandle logoffEventHandle = CreateEventWaitHandle("logoffDashboardEvent");
            while (true)
            {
                logoffEventHandle.WaitOne();
                logoffEventHandle.Reset();

                // Both the success listener and the failed listener raise
                // LogOffDashboardEventHandler. Subscribers tell the outcome apart only by
                // IsLoggedOff.
                var args = new LogOffEventArgs { IsLoggedOff = true };
                LogOffDashboardEventHandler?.Invoke(null, args);
            }
        }

        #endregion

        #region LogOff Failed Listeners

        /// <summary>
        /// Process logoff-failed events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleLogOffFailedCommand()
        {
            System.Threading.EventWaitHandle logoffEventHandle = CreateEventWaitHandle("logoffFailedDashboardEvent");
            while (true)
            {
                logoffEventHandle.WaitOne();
                logoffEventHandle.Reset();
                var args = new LogOffEventArgs { IsLoggedOff = false };
                LogOffDashboardEventHandler?.Invoke(null, args);
            }
        }

        #endregion

        #region LogOff Message Listeners

        /// <summary>
        /// Process logoff-message events. Will loop forever.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Suppression is OK here as object should not dispose till server is running")]
        private static void HandleLogOffMessageCommand()
        {
            System.Threading.EventWaitHandle logoffMsgEventHandle = CreateEventWaitHandle("logoffMsgDashboardEvent");
            while (true)
            {
                logoffMsgEventHandle.WaitOne();
                logoffMsgEventHandle.Reset();
                LogOffMessageDashboardEventHandler?.Invoke(null, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        ///  Creates or opens existing EventWaitHandle object
        /// </summary>
        /// <param name="handleName">Handle name.</param>
        /// <returns>EventWaitHandle.</returns>
        private static EventWaitHandle CreateEventWaitHandle(string handleName)
        {
            // Opening is tried first so the listener attaches to a handle a client already created
            // under the same name instead of failing.
            System.Threading.EventWaitHandle waitHandle = null;
            try
            {
                waitHandle = EventWaitHandle.OpenExisting(handleName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Manual-reset with an initial state of false, so a Set from a client stays
                // signalled until the listener's Reset; this is why every listener loop calls
                // Reset right after WaitOne. Because both sides may create the handle first,
                // whichever process starts first owns the kernel object and the other only opens
                // it.
                waitHandle = new System.Threading.EventWaitHandle(false, EventResetMode.ManualReset, handleName);
            }

            return waitHandle;
        }

        #endregion
    }
}
