using System;
using System.Security;

namespace JaldeMex.ProcessExpert.FoundationServices.Authentication
{
    /// <summary>
    /// The credentials of one log-on attempt; the password is kept as a read-only copy and wiped
    /// when the attempt is disposed.
    /// </summary>
    public sealed class Authenticator : IDisposable
    {
        public Authenticator(string userId, SecureString password)
        {
            UserId = userId;
            Password = password?.Copy();
            Password?.MakeReadOnly();
        }

        public string UserId { get; private set; }

        public SecureString Password { get; private set; }

        public void Dispose()
        {
            Password?.Dispose();
            Password = null;
        }
    }
}
