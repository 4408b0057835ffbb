using System.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Who is logged on to this application, and the log-on dialogs and steps it offers.
    /// </summary>
    public interface ILogonService
    {
        IUser LoggedInUser { get; }

        bool IsAnyClientLoggedIn();

        bool ShowLogonDialog();

        bool ShowLockDialog(bool notifyOthers);

        void ShowUserInformationDialog();

        AuthenticationStatus LogOn(string userId, SecureString password, bool isLogOn);

        bool UserLoggedOff(bool isSuccess);
    }
}
