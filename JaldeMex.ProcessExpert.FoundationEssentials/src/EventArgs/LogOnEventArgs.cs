using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.FoundationEssentials.EventArgs
{
    /// <summary>
    /// A user logged on.
    /// </summary>
    public class LogOnEventArgs : System.EventArgs
    {
        public IUser User { get; set; }
    }

    /// <summary>
    /// The user logged off (IsLoggedOff) or the log-off was refused.
    /// </summary>
    public class LogOffEventArgs : System.EventArgs
    {
        public bool IsLoggedOff { get; set; }
    }
}
