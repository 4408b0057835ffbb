// Where a console's or client's log-on stands.
namespace JaldeMex.ProcessExpert.FoundationEssentials.Enumerators
{
    /// <summary>
    /// Undefined is first, so it is the default (0) of an unset field; members number from 0 in
    /// order, so inserting one shifts the values after it.
    /// </summary>
    public enum LogonState
    {
        Undefined,
        Logon,
        LoggedOut,
        Lock,
        Locked
    }

    /// <summary>
    /// Waiting, being first, is likewise the default value.
    /// </summary>
    public enum AuthenticationStatus
    {
        Waiting,
        InProgress,
        Authenticating,
        Authenticated,
        Success,
        InvalidCredentails,
        NoAccessUser,
        UnhandlerAuthAccountLogOut,
        UnhandlerAuthInitializeError,
        AUTHENTICATION_FAILED,
        SERVER_SYNC_FAIL
    }
}
