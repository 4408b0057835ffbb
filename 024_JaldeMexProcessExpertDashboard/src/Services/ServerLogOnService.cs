using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Dashboard.Authentication;
using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices.Authentication;
using JaldeMex.ProcessExpert.Kernel;

namespace JaldeMex.ProcessExpert.Dashboard.Services
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Centralized services logon
    /// </summary>
    public class ServerLogOnService : IServerLogonService, ILogonService
    {
        #region Member Variables

        /// <summary>
        /// The token target name
        /// </summary>
        public const string TokenTargetName = "localhost";

        /// <summary>
        /// <c>ownerWindow</c> holds the reference to the main window
        /// </summary>
        private readonly Window ownerWindow;

        /// <summary>
        /// <c>_loginDialogViewModel</c> holds the information logon dialog view model
        /// </summary>
        private LogOnDialogViewModel loginDialogViewModel;

        /// <summary>
        /// <c>_myLogonWindow</c> holds the login dialog window
        /// </summary>
        private LogOnDialog loginDialog;

        /// <summary>
        /// Holds the logoff progess/feedback dialog
        /// </summary>
        private LogOffProgressDialog logOffProgress;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerLogOnService" /> class.
        /// </summary>
        /// <param name="ownerWindow">The owner window.</param>
        public ServerLogOnService(Window ownerWindow)
        {
            // The dialog created here is replaced in ShowLogonLockDialog whenever it is not
            // loaded, so this instance only serves until the first lock or logon dialog is shown.
            this.ownerWindow = ownerWindow;
            this.loginDialogViewModel = new LogOnDialogViewModel(string.Empty, this);
            this.loginDialog = new LogOnDialog
            {
                DataContext = loginDialogViewModel,
                Owner = this.ownerWindow
            };

            // These subscriptions are static and never removed, so the handlers keep this instance
            // alive and each new instance adds another set of handlers.
            AuthenticateCommandHandler.UnlockDashboardEventHandler += this.UnlockDashboardEventHandler;
            AuthenticateCommandHandler.LockDashboardEventHandler += this.LockDashboardEventHandler;
            AuthenticateCommandHandler.LogOffDashboardEventHandler += this.LogOffDashboardEventHandler;
            AuthenticateCommandHandler.CanLogOffDashboardEventHandler += this.CanLogOffDashboardEventHandler;
            AuthenticateCommandHandler.LogOffMessageDashboardEventHandler += this.LogOffMessageDashboardEventHandler;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Event to handle Locking/unlocking dashboard window
        /// </summary>
        public event EventHandler HideLockWindow;

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Determines whether authenticated user logged in.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if authenticated user logged in; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAnyClientLoggedIn()
        {
            bool isLoggedOn = false;

            // A non-blank stored token for the local target counts as logged in; the user record
            // is read only in that case, so LoggedInUser is left unchanged when there is no token.
            if (!string.IsNullOrWhiteSpace(AuthenticationHelper.GetToken(TokenTargetName)))
            {
                // Since it will be functional from dashboard most of the time, always saves to local host. It not, change target name.
                IUser user = AuthenticationHelper.GetUserInfo(TokenTargetName);
                this.LoggedInUser = user;
                isLoggedOn = true;
            }

            return isLoggedOn;
        }

        /// <summary>
        /// Gets the logged in user.
        /// </summary>
        /// <value></value>
        public IUser LoggedInUser { get; set; }

        /// <summary>
        /// Locks dashboard.
        /// </summary>
        /// <param name="notifyOthers"> Indicates whether to notify other clients or not </param>
        /// <returns><c>true</c> Success; <c>false</c> otherwise.</returns>
        public bool ShowLockDialog(bool notifyOthers)
        {
            // The lock state is stored before the dialog opens, so it is already set while the
            // modal dialog blocks this call.
            AuthenticationHelper.SetState(TokenTargetName, LogonState.Lock);

            // LoggedInUser must be set here; a null user throws before the dialog is shown.
            return this.ShowLogonLockDialog(this.LoggedInUser.LoginId);
        }

        /// <summary>
        /// Unlocks dashboard.
        /// </summary>
        /// <returns> Returns whether the lock dialog closed or not </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool HideLockDialog()
        {
            // Dialog is not always open and may have already been closed or never opened
            try
            {
                // Setting DialogResult is only valid on a window shown modally, so it is guarded
                // by the window being active or loaded; Close still runs either way.
                if (this.loginDialog.IsActive || this.loginDialog.IsLoaded)
                {
                    this.loginDialog.DialogResult = true;
                }

                this.loginDialog.Close();
            }
            catch (Exception)
            {
                // Ignored
            }

            // When no user is known yet, for example when unlocking after a restart, the user is
            // taken from the shared token table and this process is registered as a client.
            if (UserAuthenticationService.AllTokens.ContainsKey(TokenTargetName))
            {
                AuthenticationInfo authInfoServices = UserAuthenticationService.AllTokens[TokenTargetName];
                if (this.LoggedInUser == null)
                {
                    this.LoggedInUser = authInfoServices.User;
                    RegisterCurrentClient(TokenTargetName);
                }
            }

            this.NotifyWindowUpdate();

            // With no subscriber the method reports false even though the dialog was closed, and
            // LoggedInUser must be non-null to raise the event.
            if (this.HideLockWindow != null)
            {
                this.HideLockWindow.Invoke(this.LoggedInUser.LoginId, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlock Dashboard
        /// </summary>
        /// <returns><c>true</c>==> Success case. <c>false</c>otherwise</returns>
        public bool ShowLogonDialog()
        {
            // Show Logon dialog
            this.LoggedInUser = null;
            // The main window is refreshed with no user before the modal dialog blocks, so
            // controls show the logged-out state while it is open.
            this.NotifyWindowUpdate();
            return this.ShowLogonLockDialog();
        }

        /// <summary>
        /// Hide Logon Dialog
        /// </summary>
        /// <returns> Status of the lock dialog</returns>
        public bool HideLogOnDialog()
        {
            return this.HideLockDialog();
        }

        /// <summary>
        /// <para>Show logoff progress window</para>
        /// </summary>
        /// <returns><c>true</c> ==> Success, <c>false</c>otherwise</returns>
        public bool ShowLogOffProgress()
        {
            // Show Progress Dialog
            this.logOffProgress = new LogOffProgressDialog { Owner = ownerWindow };
            // ShowDialog blocks until the progress window closes, and the fixed five-second sleep
            // that follows holds the calling thread, which is the UI thread when called from
            // there.
            this.logOffProgress.ShowDialog();

            Thread.Sleep(5000);
            return true;
        }

        /// <summary>
        /// <para>Close logoff progress window</para>
        /// </summary>
        /// <returns><c>true</c> ==> Closed, <c>false</c>otherwise</returns>
        public bool CloseLogOffProgress()
        {
            // Requires ShowLogOffProgress to have run first; before that the field is null.
            this.logOffProgress.Close();
            return true;
        }

        /// <summary>
        /// Called when user logged on successfully.
        /// </summary>
        /// <returns>
        /// <c>true</c> if user logged on successfully was handled otherwise <c>false</c>
        /// </returns>
        public bool UserLoggedOn()
        {
            var user = AuthenticationHelper.GetUserInfo(TokenTargetName);

            // The process is registered even when no user info is found, so a failed lookup still
            // leaves this process id in the client list.
            RegisterCurrentClient(TokenTargetName);
            this.NotifyWindowUpdate();

            // On a null user LoggedInUser is left as it was and false is returned after one window
            // refresh.
            if (user == null)
            {
                return false;
            }

            this.LoggedInUser = user;

            this.NotifyWindowUpdate();

            return true;
        }

        /// <summary>
        /// Called when user logged off.
        /// </summary>
        /// <param name="isSuccess">Whether the logoff was successful or not.</param>
        /// <returns>
        /// <c>true</c> if user logged off was handled otherwise <c>false</c>
        /// </returns>
        public bool UserLoggedOff(bool isSuccess)
        {
            if (isSuccess)
            {
                // Both branches read LoggedInUser.LoginId, so a user must be set when this is
                // called.
                Shell.Writer.WriteColorLine("LightGray", "A user was logged off [{0}]", this.LoggedInUser.LoginId);
                this.LoggedInUser = null;
                AuthenticationHelper.ClearAuthenticationInfo(TokenTargetName);
            }
            else
            {
                Shell.Writer.WriteColorLine("Orange", TextResources.AuthenticationServerLogoutFailed, this.LoggedInUser.LoginId);
            }

            this.NotifyWindowUpdate();
            return true;
        }

        /// <summary>
        /// Shows the user information dialog.
        /// </summary>
        public void ShowUserInformationDialog()
        {
            // Set the option to show the message box to false as the user is logged in.
            AuthenticationHelper.SetUserInfoState(TokenTargetName, true);
            // The user-info flag is set both locally and through the data exchange, the latter
            // only when its service is not stopped; the pair is cleared again after the modal
            // dialog closes.
            ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
            {
                DataExchangeHandler.SetUserInfoState(TokenTargetName, true);
            });

            // IUser user,Cannot know origin, hence whatever is displayed
            var userInformationviewmodel = new UserInformationViewModel(this.LoggedInUser);
            // ShowDialog blocks, so the flag stays set for exactly as long as the dialog is open.
            new UserInformationDialog { DataContext = userInformationviewmodel }.ShowDialog();

            // Set the option to show the message box to true as the user has logged off.
            AuthenticationHelper.SetUserInfoState(TokenTargetName, false);
            ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
            {
                DataExchangeHandler.SetUserInfoState(TokenTargetName, false);
            });
        }

        /// <summary>
        /// Logs the on with specified <c>credentials</c>
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password.</param>
        /// <param name="isLogOn">Whether user is logged on or logged in</param>
        /// <returns>
        /// <para><c>AuthenticationStatus.Success</c>Success</para>
        /// <para><c>AuthenticationStatus.InProgress</c>Login in is in process</para>
        /// <para><c>AuthenticationStatus.InvalidCredentails</c>Invalid credentials</para>
        /// </returns>
        public AuthenticationStatus LogOn(string userId, SecureString password, bool isLogOn)
        {
            // A login already in progress for this target is rejected at once instead of waiting,
            // which throttles repeated attempts.
            if (AuthenticationHelper.GetProgress(TokenTargetName))
            {
                return AuthenticationStatus.InProgress;
            }

            // The finally block always clears the progress flag, including after the early returns
            // for invalid credentials or a user without access.
            try
            {
                // Set a lock for throttling the login attempt
                AuthenticationHelper.SetProgress(TokenTargetName, true);

                UserAuthenticationService authenticationService = new UserAuthenticationService();

                if (this.LoggedInUser != null)
                {
                    // An existing user means this logon is an unlock, which the service is told
                    // through IsLock.
                    authenticationService.IsLock = true;
                }

                authenticationService.ClientHostName = Dns.GetHostName();
                // A null result means the credentials were rejected; a non-null result can still
                // belong to a user without product access.
                AuthenticationInfo authInfoServices = authenticationService.LogOn(userId, password);

                if (authInfoServices == null)
                {
                    string text = string.Format(
                        CultureInfo.CurrentUICulture,
                        "{0} [{1}]",
                        TextResources.AuthenticationInvalidCredentials,
                        userId);

                    Shell.Writer.WriteColorLine("Orange", text);
                    return AuthenticationStatus.InvalidCredentails;
                }

                // Authentication can succeed for a user who is not a product user; nothing is
                // saved in that case.
                if (!authInfoServices.IsPesUser)
                {
                    string text = string.Format(CultureInfo.CurrentUICulture, "{0} [{1}]", string.Format(CultureInfo.CurrentCulture, Branding.HDCSResources.AuthenticationInvalidUser, Branding.BrandingResourceMapper.ProductName), userId);
                    Shell.Writer.WriteColorLine("Orange", text);
                    return AuthenticationStatus.NoAccessUser;
                }

                // All good - save the auth info.
                AuthenticationHelper.SaveAuthenticationInfo(TokenTargetName, authInfoServices);

                // Update User only before login happens. If called for unlock dont change the user.
                if (isLogOn)
                {
                    this.LoggedInUser = authInfoServices.User;
                }

                // Registration happens on both logon and unlock so the process id is recorded
                // either way.
                RegisterCurrentClient(TokenTargetName);

                // When the shared token table has no entry, the user is replaced even on unlock,
                // so LoggedInUser is never left as a stale user.
                if (!UserAuthenticationService.AllTokens.ContainsKey(TokenTargetName))
                {
                    this.LoggedInUser = authInfoServices.User;
                }

                if (isLogOn)
                {
                    Shell.Writer.WriteColorLine("LightGray", "A user was successfully logged on [{0}]", this.LoggedInUser.LoginId);

                    // Save Auth Info
                    AuthenticationHelper.SaveAuthenticationInfo(TokenTargetName, authInfoServices);

                    this.LoggedInUser = authInfoServices.User;
                    if (!UserAuthenticationService.AllTokens.ContainsKey(TokenTargetName))
                    {
                        // The entry is added only once per target; a second logon with an entry
                        // present keeps the earlier auth info in the table.
                        UserAuthenticationService.AllTokens.Add(TokenTargetName, authInfoServices);
                    }
                }
                else
                {
                    Shell.Writer.WriteColorLine("LightGray", "A user was unlocked [{0}]", this.LoggedInUser.LoginId);
                }

                // The state returns to Logon only after a successful logon or unlock; failures
                // leave an earlier Lock state in place.
                AuthenticationHelper.SetState(TokenTargetName, LogonState.Logon);
            }
            finally
            {
                // Release the lock
                AuthenticationHelper.SetProgress(TokenTargetName, false);
            }

            return AuthenticationStatus.Success;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Registers the current client.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private static void RegisterCurrentClient(string targetName)
        {
            // Clients are tracked as invariant-culture process id strings, so the Contains check
            // compares them exactly and ids are never duplicated.
            IList<string> clients = AuthenticationHelper.GetClients(targetName);

            int momid = System.Diagnostics.Process.GetCurrentProcess().Id;

            if (!clients.Contains(momid.ToString(CultureInfo.InvariantCulture)))
            {
                clients.Add(momid.ToString(CultureInfo.InvariantCulture));
                AuthenticationHelper.SaveClient(targetName, clients);
            }
        }

        /// <summary>
        /// Shows the logon lock dialog.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns><c>true</c> if unlocked; <c>false</c> otherwise.</returns>
        private bool ShowLogonLockDialog(string userId = null)
        {
            // When the dialog is already loaded no second one is opened, and the method falls
            // through and returns false.
            if (!this.loginDialog.IsLoaded)
            {
                // Create the login dialog view model
                this.loginDialogViewModel = new LogOnDialogViewModel(userId, this);
                this.loginDialog = new LogOnDialog
                {
                    DataContext = loginDialogViewModel,
                    Owner = this.ownerWindow
                };

                // Show the login dialog
                if (!string.IsNullOrWhiteSpace(userId))
                {
                    Shell.Writer.WriteColorLine("LightGray", "A user was locked [{0}]", userId);
                }

                // Wild hack to fix Switch on/off for High contrast theme. Merge current resources.
                this.loginDialog.Resources.MergedDictionaries.Add(Application.Current.Resources);

                // The tray is disabled while the modal dialog is open and enabled again on every
                // path out of this method.
                this.UpdateSystemTray(false);

                // Dialogs are generally called from UI only so no need for a message pump
                var result = this.loginDialog.ShowDialog();
                // Only a true DialogResult together with a Success status counts as unlocked;
                // cancelling or closing the dialog clears the user.
                if (result.HasValue && result.Value)
                {
                    this.UpdateSystemTray(true);

                    // Provide the result based on logon status
                    if (this.loginDialogViewModel.Status == AuthenticationStatus.Success)
                    {
                        this.NotifyWindowUpdate();
                        return true;
                    }
                }
                else
                {
                    this.LoggedInUser = null;
                }
            }

            this.UpdateSystemTray(true);
            this.NotifyWindowUpdate();
            return false;
        }

        /// <summary>
        /// Updates the system tray.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        private void UpdateSystemTray(bool isEnabled)
        {
            // Both null-conditional checks are needed because the owner may not be a MainWindow
            // and its commands or delegate may be unset.
            if ((this.ownerWindow as MainWindow)?.UiCommands?.EnableSystemTray != null)
            {
                (this.ownerWindow as MainWindow)?.UiCommands.EnableSystemTray(isEnabled);
            }
        }

        /// <summary>
        /// Notify Main Window For Change
        /// </summary>
        private void NotifyWindowUpdate()
        {
            (this.ownerWindow as MainWindow)?.UpdateControls(this);
        }

        /// <summary>
        /// Notify Main Window For Change
        /// </summary>
        /// <param name="showProgress"></param>
        private void NotifyLogOffProgress(bool showProgress)
        {
            (this.ownerWindow as MainWindow)?.UpdateLogOffProgress(showProgress);
        }

        #endregion Private Methods

        #region Private Event Handlers

        /// <summary>
        /// Lock dashboard event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void LockDashboardEventHandler(object sender, EventArgs e)
        {
            // The authenticate command events can be raised off the UI thread, so the dialog work
            // is posted to the dispatcher instead of being run in the handler.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Forcefully lock
                this.ShowLockDialog(false);
            });
        }

        /// <summary>
        /// Unlock dashboard event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void UnlockDashboardEventHandler(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Forcefully unlock
                this.HideLockDialog();
            });
        }

        /// <summary>
        /// Logoff event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument</param>
        private void LogOffDashboardEventHandler(object sender, LogOffEventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                this.NotifyLogOffProgress(false);
                // Only a confirmed logoff removes the token and clears the user; either way the
                // progress indicator is hidden and the window refreshed.
                if (e.IsLoggedOff)
                {
                    if (UserAuthenticationService.AllTokens.ContainsKey(TokenTargetName))
                    {
                        UserAuthenticationService.AllTokens.Remove(TokenTargetName);
                    }

                    // LoggedInUser must still be set here; a logoff event with no user throws
                    // inside the dispatcher callback.
                    Shell.Writer.WriteColorLine("LightGray", "A user was logged off [{0}]", this.LoggedInUser.LoginId);
                    this.LoggedInUser = null;
                }

                this.NotifyLogOffProgress(false);
                this.NotifyWindowUpdate();
            });
        }

        /// <summary>
        /// Can logoff event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument</param>
        private void CanLogOffDashboardEventHandler(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                this.NotifyLogOffProgress(true);
            });
        }

        /// <summary>
        /// Error message if cannot logoff event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void LogOffMessageDashboardEventHandler(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // A user must be set because the error message reads its login id.
                MainWindow.ShowLogOffError(this.LoggedInUser.LoginId);
            });
        }
        #endregion
    }
}
