using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices.Authentication;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// The kernel's own service, answering what a client asks before it logs on.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class HostingService : IHostingService
    {
        public string GetServerProductName()
        {
            return BrandingResourceMapper.ProductName;
        }

        public string GetServerVersion()
        {
            return typeof(Handler).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The name of the program the server runs in.
        /// </summary>
        public string GetServerProcess()
        {
            return (Assembly.GetEntryAssembly() ?? typeof(Handler).Assembly).GetName().Name;
        }

        /// <summary>
        /// The server is busy until it has started.
        /// </summary>
        public bool IsServerBusy(ref string serverBusyMessage)
        {
            serverBusyMessage = Handler.State.ToString();
            return Handler.State != ServerStatus.Started;
        }

        /// <summary>
        /// Asks the licence manager whether the product runs on a trial licence on this machine.
        /// </summary>
        public Tuple<bool, string> IsServerUsingTrialLicense()
        {
            var licenseManager = PlatformServiceHub.Instance.LicenseManager;
            bool trial = licenseManager != null
                && licenseManager.IsTrialLicenseCheckedoutForFeature(BrandingResourceMapper.ProductName, this.GetServerVersion());
            return Tuple.Create(trial, Environment.MachineName);
        }

        /// <summary>
        /// The serial number of the root certificate the server's settings name as active.
        /// </summary>
        public string GetActiveRootCertificateSerialNumber()
        {
            var configuration = PlatformServiceHub.Instance.Configuration;
            return configuration == null ? null : configuration.GetParameterValue(GlobalConstants.Security, GlobalConstants.ActiveRootKey, null);
        }

        /// <summary>
        /// Opens the client's session once the server has started, the licence manager grants the
        /// log-on feature and the user has a role; the session is then one of the server's.
        /// </summary>
        public SessionStartResult StartSession(Guid sessionId, Guid clientId, string userId, int clientType, string machineName, int terminalSessionId)
        {
            string busy = null;
            if (this.IsServerBusy(ref busy))
            {
                return new SessionStartResult { Status = SessionStartStatus.ServerNotReady, Message = busy };
            }

            var licence = UserAuthenticationService.CheckOutLogOnFeature(userId, machineName);
            if (!licence.IsSuccess)
            {
                return new SessionStartResult { Status = SessionStartStatus.ServerLicenseError, Message = licence.ReasonForFailure };
            }

            if (sessionId == Guid.Empty || UserAuthenticationService.RolesOf(userId).Count == 0)
            {
                return new SessionStartResult { Status = SessionStartStatus.UserAccessDeniedError, Message = string.Format("{0} may not use {1}.", userId, BrandingResourceMapper.ProductName) };
            }

            var session = new ClientSession(sessionId, new UserInfo { LoginId = userId, DisplayName = userId }, (ClientType)clientType, machineName, terminalSessionId);
            session.ClientId = clientId == Guid.Empty ? sessionId : clientId;
            PlatformServiceHub.Instance.SessionManager.Add(session);
            return new SessionStartResult { Status = SessionStartStatus.Ok };
        }

        /// <summary>
        /// Ends the client's session: the locks it holds are released and the server's parts are
        /// told (SessionTerminationNotification of a user session).
        /// </summary>
        public void EndSession(Guid sessionId)
        {
            var hub = PlatformServiceHub.Instance;
            var session = hub.SessionManager.GetOwner(sessionId) as ClientSession;
            if (session == null)
            {
                return;
            }

            session.IsClientConnected = false;
            Terminate(session, Context.GlobalName, sessionId, SessionType.User, context =>
            {
                foreach (var held in context.DataProvider.Where<Lock>("Owner = ?", sessionId.ToString()).ToList())
                {
                    context.LockProvider.Unlock(held.Resource, held.Scope, LockMode.Any);
                }
            });
            hub.SessionManager.Remove(sessionId);
        }

        public void CancelInvocation(Guid sessionId, Guid invocationId)
        {
            if (PlatformServiceHub.Instance.SessionManager.GetOwner(sessionId) != null)
            {
                SvcExecutionContext.Cancel(invocationId);
            }
        }

        public void RegisterViewFrameSession(Guid sessionId, Guid frameId, string system, string name)
        {
            (PlatformServiceHub.Instance.SessionManager.GetOwner(sessionId) as ClientSession)?.OpenFrame(new FrameSession(frameId, system, name));
        }

        /// <summary>
        /// The tab is closed: the server's parts are told (SessionTerminationNotification of a
        /// frame session) in a transaction of the tab's system.
        /// </summary>
        public void UnregisterViewFrameSession(Guid sessionId, Guid frameId)
        {
            var session = PlatformServiceHub.Instance.SessionManager.GetOwner(sessionId) as ClientSession;
            var frame = session?.ActiveFrameSessions.FirstOrDefault(f => f.FrameId == frameId);
            if (frame != null)
            {
                session.CloseFrame(frameId);
                Terminate(session, frame.Database, frameId, SessionType.Frame, null);
            }
        }

        private static void Terminate(ClientSession session, string system, Guid terminated, SessionType type, Action<SvcExecutionContext> release)
        {
            var hub = PlatformServiceHub.Instance;
            if (hub.DataProviderFactory == null)
            {
                return;
            }

            var info = new ContextInfo(session, system, null, null, session.ClientId, Guid.Empty, session.ClientHostName);
            hub.Run(system, info, context =>
            {
                release?.Invoke(context);
                hub.MessageBus.Publish<object, SessionTerminationNotification>(hub, new SessionTerminationNotification(terminated, type));
                return true;
            });
        }

        public DateTime GetServerEntityCertificateExpiryDate()
        {
            var certificate = SecurityHelper.GetEntityCertificateForRootCertificateSerialNumber(
                PlatformServiceHub.Instance.Configuration, this.GetActiveRootCertificateSerialNumber(), false);
            return certificate == null ? DateTime.MinValue : certificate.NotAfter;
        }
    }
}
