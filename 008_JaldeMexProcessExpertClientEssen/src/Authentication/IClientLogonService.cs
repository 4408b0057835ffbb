namespace JaldeMex.ProcessExpert.ClientEssentials.Authentication
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// The state of the user's access to the client.
    /// </summary>
    public enum AccessState
    {
        LoggedOff,
        LoggedOn,
        Locked
    }

    /// <summary>
    /// The client's logon service: who is logged on, and the events of logging on, off,
    /// locking and unlocking.
    /// </summary>
    public interface IClientLogonService : ILogonService
    {
        event EventHandler<LogOnEventArgs> LoginSucceededEventHandler;

        event EventHandler<LogOffEventArgs> LogOffEventHandler;

        event EventHandler LockEventHandler;

        event EventHandler UnLockEventHandler;

        AccessState CurrentState { get; }
    }
}
