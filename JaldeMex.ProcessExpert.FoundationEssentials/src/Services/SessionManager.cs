using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public enum ClientType
    {
        Unspecified,
        Engineering,
        Console,
        Service,
        ToolSlotManager,
        ProcessExpertClient,
        OperationClient,
        MainClient,
        SystemServerClient,
        ObjectServer,
        Webclient,
        TheAlternative
    }

    /// <summary>A tab (view frame) a client has open on a system (database).</summary>
    public interface IFrameSession
    {
        Guid FrameId { get; }

        string Database { get; }

        string Name { get; }
    }

    public class FrameSession : IFrameSession, IDisposable
    {
        public FrameSession(Guid frameId, string database, string name)
        {
            this.FrameId = frameId;
            this.Database = database;
            this.Name = name;
        }

        public Guid FrameId { get; private set; }

        public string Database { get; private set; }

        public string Name { get; private set; }

        /// <summary>The session the frame was opened in; its requests run under it.</summary>
        public ClientSession Session { get; internal set; }

        /// <summary>Runs <paramref name="request"/> in a transaction of its own on the frame's system.</summary>
        public void ExecuteRequest(Action request)
        {
            ServiceHub.Instance.CreateNewExecutionContextScope(this.Database, new ContextInfo { Session = this.Session }).ExecuteRequest(request);
        }

        /// <summary>The frame closes in its session.</summary>
        public void Dispose()
        {
            this.Session?.CloseFrame(this.FrameId);
        }
    }

    /// <summary>The user logged on in a client session.</summary>
    public partial class UserInfo
    {
        public string LoginId { get; set; }

        public string DisplayName { get; set; }

        /// <summary>The user's roles (names), as the client checks them.</summary>
        public System.Collections.Generic.List<string> Roles { get; set; } = new System.Collections.Generic.List<string>();

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.DisplayName) ? this.LoginId : this.DisplayName;
        }
    }

    public interface IClientSession
    {
        Guid SessionId { get; }

        UserInfo User { get; }

        int TerminalSessionId { get; }

        ClientType ClientType { get; }

        bool IsClientConnected { get; }

        string ClientHostName { get; }

        List<IFrameSession> ActiveFrameSessions { get; }

        object ReadData(string key);

        void WriteData(string key, object value);

        void RemoveData(string key);
    }

    /// <summary>
    /// A client connected to the server: who, from where, and the data the server keeps for it.
    /// </summary>
    public class ClientSession : IClientSession
    {
        private readonly ConcurrentDictionary<string, object> data = new ConcurrentDictionary<string, object>();
        private readonly Dictionary<Guid, IFrameSession> frames = new Dictionary<Guid, IFrameSession>();
        private readonly ConcurrentDictionary<Guid, string> invocations = new ConcurrentDictionary<Guid, string>();

        public ClientSession(Guid sessionId, UserInfo user, ClientType clientType, string clientHostName, int terminalSessionId)
        {
            this.SessionId = sessionId;
            this.User = user ?? new UserInfo();
            this.ClientType = clientType;
            this.ClientHostName = clientHostName;
            this.TerminalSessionId = terminalSessionId;
            this.IsClientConnected = true;
            this.ClientId = sessionId;
        }

        /// <summary>A session the server opens for its own work (no client behind it).</summary>
        public ClientSession(Guid sessionId, UserInfo user, bool isServerSession)
            : this(sessionId, user, isServerSession, ClientType.Service, System.Diagnostics.Process.GetCurrentProcess().SessionId)
        {
        }

        public ClientSession(Guid sessionId, UserInfo user, bool isServerSession, ClientType clientType, int terminalSessionId)
            : this(sessionId, user, clientType, Environment.MachineName, terminalSessionId)
        {
            this.IsServerSession = isServerSession;
        }

        /// <summary>The session ends: its client counts as gone and its tabs close; clearData drops the data kept for it.</summary>
        public void Terminate(bool clearData)
        {
            this.IsClientConnected = false;
            lock (this.frames)
            {
                this.frames.Clear();
            }

            if (clearData)
            {
                this.data.Clear();
            }
        }

        /// <summary>Opens a frame of the session on a system (database).</summary>
        public FrameSession CreateChildFrameSession(Guid frameId, string database, string name)
        {
            var frame = new FrameSession(frameId, database, name) { Session = this };
            this.OpenFrame(frame);
            return frame;
        }

        public void OpenFrame(IFrameSession frame)
        {
            lock (this.frames)
            {
                this.frames[frame.FrameId] = frame;
            }
        }

        public void CloseFrame(Guid frameId)
        {
            lock (this.frames)
            {
                this.frames.Remove(frameId);
            }
        }

        /// <summary>The commands of the session running now, each with the system it runs on.</summary>
        public IList<KeyValuePair<Guid, string>> GetActiveInvocations()
        {
            return this.invocations.ToList();
        }

        internal void BeginInvocation(Guid invocation, string system)
        {
            this.invocations[invocation] = system;
        }

        internal void EndInvocation(Guid invocation)
        {
            string system;
            this.invocations.TryRemove(invocation, out system);
        }

        public Guid SessionId { get; private set; }

        /// <summary>Opened by the server itself rather than for a client.</summary>
        public bool IsServerSession { get; private set; }

        public UserInfo User { get; private set; }

        public int TerminalSessionId { get; private set; }

        public ClientType ClientType { get; private set; }

        public bool IsClientConnected { get; set; }

        public string ClientHostName { get; private set; }

        /// <summary>The client program's id (the session's id unless the client gave its own).</summary>
        public Guid ClientId { get; set; }

        /// <summary>The tabs the client has open, a copy.</summary>
        public List<IFrameSession> ActiveFrameSessions
        {
            get
            {
                lock (this.frames)
                {
                    return this.frames.Values.ToList();
                }
            }
        }

        /// <summary>Sends a notification to this client; set when the client listens for them.</summary>
        public Action<Guid, object> Callback { get; set; }

        public object ReadData(string key)
        {
            object value;
            return this.data.TryGetValue(key, out value) ? value : null;
        }

        public void WriteData(string key, object value)
        {
            this.data[key] = value;
        }

        public void RemoveData(string key)
        {
            object value;
            this.data.TryRemove(key, out value);
        }
    }

    /// <summary>The client sessions open on the server.</summary>
    public class SessionManager
    {
        private readonly ConcurrentDictionary<Guid, IClientSession> sessions = new ConcurrentDictionary<Guid, IClientSession>();

        public IEnumerable<IClientSession> ActiveSessions
        {
            get { return this.sessions.Values.Where(s => s.IsClientConnected).ToList(); }
        }

        public void Add(IClientSession session)
        {
            this.sessions[session.SessionId] = session;
        }

        public void Remove(Guid sessionId)
        {
            IClientSession removed;
            this.sessions.TryRemove(sessionId, out removed);
        }

        /// <summary>The session with that id (a lock's owner), or null.</summary>
        public IClientSession GetOwner(Guid sessionId)
        {
            IClientSession session;
            return this.sessions.TryGetValue(sessionId, out session) ? session : null;
        }
    }
}
