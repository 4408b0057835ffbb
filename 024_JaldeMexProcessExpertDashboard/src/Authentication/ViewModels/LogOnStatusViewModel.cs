/*
 * Backs the logged-on status area: it shows who is signed in and offers commands to log on, lock,
 * log off and open user details, each working through the ILogonService given to the constructor.
 * DisplayInfo is the shared state, and UpdateDisplay rebuilds it from service.LoggedInUser after
 * each dialog call. Log-off has two checks. CanLogOffCommandExecute checks the server state,
 * database operations and maintenance mode. LogOffCommandExecute then checks live trails and
 * progress through IsServerBusy before it either logs off through the service or hands the request
 * on.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Windows;
    using System.Windows.Input;
    using DataExchangeManager;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Extensions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Interfaces.ServiceInterfaces;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.FoundationUtils.Properties;
    using JaldeMex.ProcessExpert.FoundationUtils.ServiceLocator;
    using JaldeMex.ProcessExpert.Kernel;
    using Utilities.MVVM;
    using TrailState = Data.TrailState;

    public class LogOnStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// Instance varaible to hold the display info
        /// </summary>
        private string displayInfo;

        /// <summary>
        /// Log on service reference
        /// </summary>
        private readonly ILogonService service;

        /// <summary>
        /// Instance variable for the host name
        /// </summary>
        private readonly string hostName;

        /// <summary>
        /// Copy of AuthenticateCommandHandler.IsDatabaseOperationInProgress, written only from
        /// CanLogOffCommandExecute.
        /// </summary>
        private bool isDbOperationinProgress;

        /// <summary>
        /// Copy of AuthenticateCommandHandler.MaintenanceMode, refreshed in the same place and read
        /// back when deciding whether log-off is allowed.
        /// </summary>
        private bool maintenanceMode;

        private RelayCommand logOnCommand;

        private RelayCommand lockCommand;

        private RelayCommand logOffCommand;

        private RelayCommand userInfoCommand;

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance is logged in.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is logged in; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoggedIn
        {
            // Computed from the service's current user on each read; bindings hear of a change
            // only through the notification raised by the DisplayInfo setter.
            get { return service.LoggedInUser != null; }
        }

        /// <summary>
        /// Get or Set the status of database operation in progress
        /// </summary>
        public bool IsDatabaseOperationInProgress
        {
            get
            {
                return isDbOperationinProgress;
            }
            set
            {
                // Raises only on a real change, because CanLogOffCommandExecute writes this value
                // every time it is evaluated and would otherwise notify on each call.
                if (value != this.isDbOperationinProgress)
                {
                    this.isDbOperationinProgress = value;
                    this.RaiseViewModelPropertyChanged("IsDatabaseOperationInProgress");
                }
            }
        }

        /// <summary>
        /// Get or Set the status of MaintenanceMode
        /// </summary>
        public bool MaintenanceMode
        {
            get
            {
                return this.maintenanceMode;
            }
            set
            {
                if (value != this.maintenanceMode)
                {
                    this.maintenanceMode = value;
                    this.RaiseViewModelPropertyChanged("MaintenanceMode");
                }
            }
        }

        /// <summary>Gets or sets the display info.</summary>
        /// <value>The display info.</value>
        public string DisplayInfo
        {
            get
            {
                return displayInfo;
            }
            set
            {
                // An unchanged text raises nothing, not even IsLoggedIn. The first UpdateDisplay
                // with no user still notifies, because the field starts as null and is set to an
                // empty string.
                if (value != displayInfo)
                {
                    displayInfo = value;
                    RaiseViewModelPropertyChanged("IsLoggedIn");
                    RaiseViewModelPropertyChanged("DisplayInfo");
                }
            }
        }

        #region Commands

        /// <summary>Gets the log on command.</summary>
        /// <value>The _log on command.</value>
        public ICommand LogOnCommand
        {
            get { return logOnCommand ?? (logOnCommand = new RelayCommand(this.LogOnCommandExecute)); }
        }

        /// <summary>Gets the lock command.</summary>
        /// <value>The _lock command.</value>
        public ICommand LockCommand
        {
            get { return lockCommand ?? (lockCommand = new RelayCommand(LockCommandExecute, CanLockCommandExecute)); }
        }

        private bool CanLockCommandExecute()
        {
            return !AuthenticateCommandHandler.IsWindowLaunching;
        }

        /// <summary>Gets the log off command.</summary>
        /// <value>The _log off command.</value>
        public ICommand LogOffCommand
        {
            get
            {
                return logOffCommand ?? (logOffCommand = new RelayCommand(this.LogOffCommandExecute, this.CanLogOffCommandExecute));
            }
        }

        private bool CanLogOffCommandExecute()
        {
            // Evaluating the predicate also copies the handler's two flags into the bindable
            // properties, so the view's indicators follow them each time log-off availability is
            // checked.
            this.IsDatabaseOperationInProgress = AuthenticateCommandHandler.IsDatabaseOperationInProgress;
            this.MaintenanceMode = AuthenticateCommandHandler.MaintenanceMode;

            // Allowed only when the state is Running_Safe or Stopped, no database operation is
            // running, maintenance mode is off and no window is launching. Every other combination
            // falls through to false.
            if (Handler.State == ServerStatus.Running_Safe || Handler.State == ServerStatus.Stopped)
            {
                if (!AuthenticateCommandHandler.IsDatabaseOperationInProgress && !this.MaintenanceMode)
                {
                    return (!AuthenticateCommandHandler.IsWindowLaunching);
                }
            }

            return false;

        }

        /// <summary>Gets the user info command.</summary>
        /// <value>The _user info command.</value>
        public ICommand UserInfoCommand
        {
            get { return userInfoCommand ?? (userInfoCommand = new RelayCommand(UserInfoCommandExecute, CanUserInfoCommandExecute)); }
        }

        private bool CanUserInfoCommandExecute()
        {
            return !AuthenticateCommandHandler.IsWindowLaunching;
        }

        #endregion

        /// <summary>Occurs when the log on succeeded.</summary>
        public event EventHandler LogOnSucceeded;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="LogOnStatusViewModel"/> class.</summary>
        /// <param name="service">The service.</param>
        public LogOnStatusViewModel(ILogonService service)
        {
            this.service = service;
            hostName = Dns.GetHostName();
            // With a null service the constructor stops after taking the host name, so DisplayInfo
            // stays null.
            if (service == null)
            {
                return;
            }

            UpdateDisplay(service.LoggedInUser);
        }

        /// <summary>Logs the on command execute.</summary>
        private void LogOnCommandExecute()
        {
            // The current user is read again after the dialog, and LogOnSucceeded fires only if
            // someone is logged in at that point.
            service.ShowLogonDialog();
            UpdateDisplay(service.LoggedInUser);
            if (LogOnSucceeded != null && service.LoggedInUser != null)
            {
                LogOnSucceeded(this, EventArgs.Empty);
            }
        }

        /// <summary>Locks the command execute.</summary>
        private void LockCommandExecute()
        {
            // ExecuteCodeBasedOnServiceRun picks one of two lock notifications: the command
            // handler trigger or a "Lock" request through DataExchangeHandler. Only after that is
            // the lock dialog shown and the display refreshed.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => AuthenticateCommandHandler.TriggerLock(), () => DataExchangeHandler.TriggerAuthenticateForClient("Lock"));
            service.ShowLockDialog(false);
            UpdateDisplay(service.LoggedInUser);
        }

        /// <summary>Logs the off command execute.</summary>
        private void LogOffCommandExecute()
        {
            // When the server is busy, a message naming the current login id is shown and the user
            // stays logged on.
            if (IsServerBusy())
            {
                System.Windows.Forms.MessageBox.Show(string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.AuthenticationServerLogoutFailed, service.LoggedInUser.LoginId), TextResources.AuthenticationLogoutTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            // With at most one client reported for "localhost", the service logs off directly with
            // true. Otherwise the request goes through the same two-way trigger as Lock, with
            // "LogOff".
            if (AuthenticationHelper.GetClients("localhost").Count <= 1)
            {
                service.UserLoggedOff(true);
            }
            else
            {
                ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => AuthenticateCommandHandler.TriggerLogOff(), () => DataExchangeHandler.TriggerAuthenticateForClient("LogOff"));
            }
        }

        private bool IsServerBusy()
        {
            var isServerBusy = false;

            // Stopped skips the trail checks and Running_Unsafe counts as busy outright.
            // Running_Safe looks at the root live trails, and any other state is left as not busy.
            // If nothing marked the server busy, GetProgress("localhost") gives the final answer.
            if (Handler.State != ServerStatus.Stopped)
            {
                if (Handler.State == ServerStatus.Running_Unsafe)
                {
                    isServerBusy = true;
                }
                else if (Handler.State == ServerStatus.Running_Safe)
                {
                    Data.Context.GetLiveTrailsInfo(out var rootLiveTrails, out _, out _);

                    isServerBusy = GetServerBusyStatus(rootLiveTrails);
                }
            }

            if (isServerBusy == false)
            {
                isServerBusy = AuthenticationHelper.GetProgress("localhost");
            }

            return isServerBusy;
        }

        /// <summary>
        /// True when at least one invocation has a Running trail on this host. Trails with no
        /// LiveTrail, on another machine, or NotLoaded, Idle or Error are ignored.
        /// </summary>
        private bool GetServerBusyStatus(System.Collections.Generic.Dictionary<long, RootLiveTrail> rootLiveTrails)
        {
            var invocationDetails = new System.Collections.Generic.Dictionary<Guid, TrailState>();

            foreach (var rootTrailId in rootLiveTrails.Keys)
            {
                var rootLiveTrail = rootLiveTrails[rootTrailId];

                if (rootLiveTrail.LiveTrail != null
                    && rootLiveTrail.LiveTrail.State != TrailState.NotLoaded
                    && rootLiveTrail.LiveTrail.State != TrailState.Idle
                    && rootLiveTrail.LiveTrail.State != TrailState.Error
                    && rootLiveTrail.LiveTrail.MachineName == this.hostName)
                {
                    // An invocation already recorded is never added twice, and a StopInitiation,
                    // StopNow or PendingStop trail of the same invocation removes it. Example: A
                    // (invocation 1, Running), then B (invocation 1, PendingStop), then C
                    // (invocation 2, Running) adds 1, removes 1 and adds 2, so the count is 1 and
                    // the result is busy.
                    if (invocationDetails.ContainsKey(rootLiveTrail.LiveTrail.InvocationId))
                    {
                        if (rootLiveTrail.LiveTrail.State == TrailState.StopInitiation || rootLiveTrail.LiveTrail.State == TrailState.StopNow
                            || rootLiveTrail.LiveTrail.State == TrailState.PendingStop)
                        {
                            invocationDetails.Remove(rootLiveTrail.LiveTrail.InvocationId);
                        }

                        continue;
                    }

                    if (rootLiveTrail.LiveTrail.State == TrailState.Running)
                    {
                        invocationDetails.Add(rootLiveTrail.LiveTrail.InvocationId, TrailState.Running);
                    }
                }
            }

            return invocationDetails.Count > 0;
        }


        private void UserInfoCommandExecute()
        {
            service.ShowUserInformationDialog();
        }

        /// <summary>
        /// Only a LoggedInUser produces text, for example "Operator (Server: SRV1)". A null user or
        /// any other IUser type gives an empty string.
        /// </summary>
        private void UpdateDisplay(IUser user)
        {
            var loggedInUser = user as LoggedInUser;

            if (loggedInUser != null)
            {
                DisplayInfo = loggedInUser.DisplayName + " (Server: " + loggedInUser.ServerName + ")";
            }
            else
            {
                DisplayInfo = string.Empty;
            }
        }
    }
}
