using System;
using System.Security;
using JaldeMex.ProcessExpert.ClientEssentials.Authentication;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;

namespace JaldeMex.ProcessExpert.EngineeringClient
{
    /// <summary>
    /// The client's log-on service as far as the shell uses it: the user is the one of the session
    /// ClientHost opened (its LoginUser connects through CommunicationSession), and the shell
    /// (GuiManager) hears of the log-on and log-off through its events. Its dialogs are plain WPF.
    /// </summary>
    internal sealed class ClientLogonService : IClientLogonService
    {
        private readonly ClientHost host;

        public ClientLogonService(ClientHost host)
        {
            this.host = host;
        }

        public event EventHandler<LogOnEventArgs> LoginSucceededEventHandler;

        public event EventHandler<LogOffEventArgs> LogOffEventHandler;

        public event EventHandler LockEventHandler;

        public event EventHandler UnLockEventHandler;

        public IUser LoggedInUser
        {
            get { return this.host.CommunicationObject.Session.User; }
        }

        public AccessState CurrentState
        {
            get { return this.LoggedInUser == null ? AccessState.LoggedOff : AccessState.LoggedOn; }
        }

        public bool IsAnyClientLoggedIn()
        {
            return this.LoggedInUser != null;
        }

        /// <summary>
        /// Tells the shell that the session's user logged on.
        /// </summary>
        public void OnLoggedOn(LogOnEventArgs e)
        {
            this.LoginSucceededEventHandler?.Invoke(this, e);
        }

        public bool ShowLogonDialog()
        {
            return new LogOnDialog(this, "Log on", Environment.UserName, true).ShowDialog() == true;
        }

        /// <summary>
        /// Locks the client until the user logs on again.
        /// </summary>
        public bool ShowLockDialog(bool notifyOthers)
        {
            this.LockEventHandler?.Invoke(this, EventArgs.Empty);
            var user = this.LoggedInUser == null ? Environment.UserName : this.LoggedInUser.LoginId;
            var unlocked = new LogOnDialog(this, "Locked", user, false).ShowDialog() == true;
            if (unlocked)
            {
                this.UnLockEventHandler?.Invoke(this, EventArgs.Empty);
            }

            return unlocked;
        }

        public void ShowUserInformationDialog()
        {
            var user = this.LoggedInUser;
            System.Windows.MessageBox.Show(user == null ? string.Empty : user.LoginId + Environment.NewLine + user.DisplayName, "EngineeringClient");
        }

        /// <summary>
        /// Logs the user on through ClientHost: a first log-on starts the session
        /// (CommunicationSession.Connect, which the licence check may refuse); later ones switch
        /// the session's user. The session carries no password.
        /// </summary>
        public AuthenticationStatus LogOn(string userId, SecureString password, bool isLogOn)
        {
            return this.host.LoginUser(userId, userId) ? AuthenticationStatus.Success : AuthenticationStatus.NoAccessUser;
        }

        /// <summary>
        /// Tells the shell and ClientHost that the user logged off.
        /// </summary>
        public bool UserLoggedOff(bool isSuccess)
        {
            this.LogOffEventHandler?.Invoke(this, new LogOffEventArgs { IsLoggedOff = isSuccess });
            return isSuccess;
        }
    }
}
