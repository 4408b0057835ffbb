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
    /// ClientHost opened, and the shell (GuiManager) hears of the log-on through its events. The
    /// log-on, lock and user dialogs are not written.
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
            throw new NotSupportedException();
        }

        public bool ShowLockDialog(bool notifyOthers)
        {
            throw new NotSupportedException();
        }

        public void ShowUserInformationDialog()
        {
            throw new NotSupportedException();
        }

        public AuthenticationStatus LogOn(string userId, SecureString password, bool isLogOn)
        {
            throw new NotSupportedException();
        }

        public bool UserLoggedOff(bool isSuccess)
        {
            throw new NotSupportedException();
        }
    }
}
