namespace JaldeMex.ProcessExpert.Dashboard.Services
{
    /// <summary>
    /// What the console's log-on service does beyond a client's: the lock and log-on dialogs it
    /// hides again, the log-off progress, and telling others of a log-on.
    /// </summary>
    public interface IServerLogonService
    {
        bool HideLockDialog();

        bool HideLogOnDialog();

        bool ShowLogOffProgress();

        bool CloseLogOffProgress();

        bool UserLoggedOn();
    }
}
