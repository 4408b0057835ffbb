using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    public enum InitSessionStatus
    {
        Ok,
        ServerLicenseError,
        UserAccessDeniedError,
        ServerNotReady
    }

    public class InitSessionResult
    {
        public InitSessionStatus Status { get; set; }

        public string Message { get; set; }

        public string Details { get; set; }

        public bool ShowLicenseExpiryNotificationMessage { get; set; }
    }

    /// <summary>
    /// The client's session with the server: its ids and user, which every call sends in its
    /// headers; the server opens its side when the session starts (StartSession).
    /// </summary>
    public partial class CommunicationSession
    {
        private readonly CommunicationServiceObject owner;
        private readonly Dictionary<Guid, string> viewFrames = new Dictionary<Guid, string>();
        private readonly HashSet<Guid> cancelledInvocations = new HashSet<Guid>();

        internal CommunicationSession(CommunicationServiceObject owner)
        {
            this.owner = owner;
            this.ClientId = Guid.NewGuid();
            this.TerminalSessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
        }

        public event EventHandler Reconnected;

        public event EventHandler OnTimeout;

        public Guid ClientId { get; private set; }

        public Guid SessionId { get; private set; }

        public UserInfo User { get; private set; }

        public ClientType ClientType { get; set; }

        public int TerminalSessionId { get; private set; }

        /// <summary>
        /// Opens the session for <paramref name="userId"/>: the server must answer, not be busy
        /// and accept the session (its licence and the user); the session then keeps its id,
        /// sent with every later call.
        /// </summary>
        public InitSessionResult Connect(string userId)
        {
            string message = string.Empty;
            var hosting = this.owner.GetService<IHostingService>(null, null, Guid.Empty);
            if (hosting.IsServerBusy(ref message))
            {
                return new InitSessionResult { Status = InitSessionStatus.ServerNotReady, Message = message };
            }

            var sessionId = Guid.NewGuid();
            var started = hosting.StartSession(sessionId, this.ClientId, userId, (int)this.ClientType, Environment.MachineName, this.TerminalSessionId);
            var status = (InitSessionStatus)Enum.Parse(typeof(InitSessionStatus), started.Status.ToString());
            if (status == InitSessionStatus.Ok)
            {
                this.User = new UserInfo { LoginId = userId };
                this.SessionId = sessionId;
            }

            return new InitSessionResult { Status = status, Message = started.Message };
        }

        /// <summary>
        /// Switches the session's user; the next calls carry the new name.
        /// </summary>
        public bool LogOnAs(string userId)
        {
            if (this.SessionId == Guid.Empty || string.IsNullOrEmpty(userId))
            {
                return false;
            }

            this.User = new UserInfo { LoginId = userId };
            return true;
        }

        public void UpdateUserAdditionalInfo(string displayName)
        {
            if (this.User != null)
            {
                this.User.DisplayName = displayName;
            }
        }

        /// <summary>
        /// Drops the connection state after the channels failed and starts again with a new id.
        /// </summary>
        internal void Reconnect()
        {
            if (this.SessionId != Guid.Empty)
            {
                this.Reconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void TimedOut()
        {
            this.OnTimeout?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks that the operation of the invocation stop: the server is told, and the request
        /// stays with the session.
        /// </summary>
        public void CancelInvocation(Guid invocationId)
        {
            lock (this.cancelledInvocations)
            {
                this.cancelledInvocations.Add(invocationId);
            }

            this.owner.GetService<IHostingService>(null, null, Guid.Empty).CancelInvocation(this.SessionId, invocationId);
        }

        public void RegisterViewFrameSession(Guid frameId, string system, string executionContextName)
        {
            lock (this.viewFrames)
            {
                this.viewFrames[frameId] = system;
            }

            this.owner.GetService<IHostingService>(null, null, Guid.Empty).RegisterViewFrameSession(this.SessionId, frameId, system, executionContextName);
        }

        public void UnregisterViewFrameSession(Guid frameId)
        {
            lock (this.viewFrames)
            {
                this.viewFrames.Remove(frameId);
            }

            this.owner.GetService<IHostingService>(null, null, Guid.Empty).UnregisterViewFrameSession(this.SessionId, frameId);
        }
    }
}
