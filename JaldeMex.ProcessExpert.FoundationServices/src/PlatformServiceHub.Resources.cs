// The server's resources, the agents running inside the server process, the session the server
// acts under on its own, and how the server was started.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.FoundationServices
{
    public enum ServerStartMode
    {
        /// <summary>Started from the server console.</summary>
        Console,

        /// <summary>Started inside the client's process.</summary>
        InProc,

        /// <summary>Started as a background service.</summary>
        Background
    }

    public partial class PlatformServiceHub
    {
        private readonly IResourceManager resourceManager = new Resource.Manager();
        private readonly List<IAgent> integratedAgents = new List<IAgent>();
        private IClientSession systemSession;

        public IResourceManager ResourceManager
        {
            get { return this.resourceManager; }
        }

        /// <summary>
        /// The agents that run inside the server process (a host agent of the server's own
        /// machine, say); whoever starts one adds it here.
        /// </summary>
        public IList<IAgent> IntegratedAgents
        {
            get { return this.integratedAgents; }
        }

        public ServerStartMode ModeOfServerStart { get; set; }

        /// <summary>
        /// The session the server's own work runs under when no client asked for it.
        /// </summary>
        public IClientSession SystemSession
        {
            get
            {
                if (this.systemSession == null)
                {
                    this.systemSession = new ClientSession(Guid.Empty, new UserInfo { LoginId = "System", DisplayName = "System" }, ClientType.Service, System.Environment.MachineName, Process.GetCurrentProcess().SessionId);
                }

                return this.systemSession;
            }
        }

        /// <summary>
        /// The integrated agent of the given kind.
        /// </summary>
        public T GetAgent<T>() where T : class, IAgent
        {
            var agent = this.integratedAgents.OfType<T>().FirstOrDefault();
            if (agent == null)
            {
                throw new InvalidOperationException("No " + typeof(T).Name + " runs in the server process.");
            }

            return agent;
        }
    }
}
