/*
 * Commands for user and session state: saving an action summary, refreshing entity lock flags for
 * a frame, logging on or unlocking, reporting log-off readiness, and locking or unlocking a user.
 * AuthenticateUser and LockUser share a pattern. They read the caller's host name from a WCF
 * message header and its terminal session id, then broadcast a lock or logon notification to all
 * clients. When the caller runs on this host in the session of this process or of a SystemServer
 * process, they also trigger the local dashboard directly. A successful logon replaces the static
 * AllTokens entry for TokenTarget.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Security;
    using System.ServiceModel;

    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.Source.DataObjects;
    using JaldeMex.ProcessExpert.Core.Source.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Helper;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices.Authentication;
    using JaldeMex.ProcessExpert.FoundationUtils;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SaveLastActionSummary : StaticTargetCommand
    {
        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string DetailedMessage { get; set; }

        [DataMember]
        public string Action { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // Delegates to ActionSummaryHelper with the command's Target. The result is success
            // whenever the helper returns without throwing.
            ActionSummaryHelper.SaveLastActionSummary(this.Severity, this.Key, this.Message, this.Action, this.Target, this.DetailedMessage);

            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class UpdateEntityIsLocked : StaticTargetCommand
    {
        [DataMember]
        public string FrameId { get; set; }

        public override Result Execute()
        {
            // Works from the frame id string alone; the command Target is not used.
            this.FrameId.UpdateEntityIsLockedProperty();
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AuthenticateUser : StaticTargetCommand
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string TokenTarget { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool IsLockedWindow { get; set; }

        [SuppressMessage(
            "StyleCop.CSharp.CsParser",
            "SA0102:SyntaxException",
            Justification = "StyleCop does not support c#6 syntax")]
        public override Result Execute()
        {
            // The as-cast yields null for any other service type, or when none is registered.
            // Either case fails with AUTHENTICATION_FAILED and writes no audit entry.
            var authenticationService = SvcExecutionContext.Current.ServiceHub.AuthenticationService as UserAuthenticationService;
            if (authenticationService == null)
            {
                return new ResultObject<AuthenticationInfo>()
                {
                    Result = null,
                    IsSuccess = false,
                    ReasonForFailure = AuthenticationStatus.AUTHENTICATION_FAILED.ToString()
                };
            }

            // Both values are set on the shared service object before LogOn is called.
            authenticationService.IsLock = this.IsLockedWindow;
            authenticationService.ClientHostName = WcfHeaderHelper.GetHeaderValue<string>(WcfMessageHeaderNames.MachineName);
            // The text is chosen here but used only for the unlock audit below. A plain logon
            // writes no success audit in this method.
            var strEvtIsLockedWindow = this.IsLockedWindow
                                           ? "A user was unlocked [{0}]"
                                           : "A user was successfully logged on [{0}]";
            // The password is converted to a SecureString before it is handed to LogOn.
            var authInfo = authenticationService.LogOn(this.UserName, this.Password.StringToSecureString());

            // A missing result, or a result without a user, is treated as wrong credentials. It is
            // audited as a WARNING naming the user and fails with AUTHENTICATION_FAILED.
            if (authInfo == null || authInfo.User == null)
            {
                SvcExecutionContext.Current.AuditProvider.RecordEvent(
                    TrailSeverity.WARNING,
                    false,
                    string.Format(CultureInfo.InvariantCulture, "Unable to log in: Wrong user name or password [{0}]", this.UserName));

                return new ResultObject<AuthenticationInfo>
                {
                    Result = null,
                    IsSuccess = false,
                    ReasonForFailure = AuthenticationStatus.AUTHENTICATION_FAILED.ToString()
                };
            }

            // Valid credentials for a user whose IsPesUser is false fail with SERVER_SYNC_FAIL.
            // The audit text is a resource string formatted with the product name in the current
            // culture.
            if (!authInfo.IsPesUser)
            {
                SvcExecutionContext.Current.AuditProvider.RecordEvent(
                    TrailSeverity.WARNING,
                    false,
                    string.Format(CultureInfo.CurrentCulture, HDCSResources.AuthenticationInvalidUser, BrandingResourceMapper.ProductName));

                return new ResultObject<AuthenticationInfo>
                {
                    Result = null,
                    IsSuccess = false,
                    ReasonForFailure = AuthenticationStatus.SERVER_SYNC_FAIL.ToString()
                };
            }

            // The token is stored and clients are notified before the unlock audit and the success
            // result. So an exception during notification leaves the token already registered.
            this.UpdateAuthenticationToken(authInfo);
            NotifyAllClients(this.UserName, this.IsLockedWindow);
            if (this.IsLockedWindow)
            {
                SvcExecutionContext.Current.AuditProvider.RecordEvent(
                    TrailSeverity.INFORMATION,
                    false,
                    string.Format(CultureInfo.InvariantCulture, strEvtIsLockedWindow, this.UserName));
            }

            // On success the caller gets the AuthenticationInfo itself inside the ResultObject.
            return new ResultObject<AuthenticationInfo> { Result = authInfo, IsSuccess = true };
        }

        private void UpdateAuthenticationToken(AuthenticationInfo authInfo)
        {
            // Remove-then-Add makes this an overwrite: the newest logon for a TokenTarget replaces
            // any earlier one instead of Add throwing on a duplicate key.
            if (UserAuthenticationService.AllTokens.ContainsKey(this.TokenTarget))
            {
                UserAuthenticationService.AllTokens.Remove(this.TokenTarget);
            }

            UserAuthenticationService.AllTokens.Add(this.TokenTarget, authInfo);
        }

        private static void NotifyAllClients(string userName, bool isUnlock)
        {
            var machineName = WcfHeaderHelper.GetHeaderValue<string>(WcfMessageHeaderNames.MachineName);
            var currentClientSessionId = SvcExecutionContext.Current.Info.Session.TerminalSessionId;
            // This is the Windows session of the process running this code, which the code treats
            // as the dashboard's session.
            var dashboardSessionId = Process.GetCurrentProcess().SessionId;
            // If no SystemServer process runs, the dashboard session is used instead, so the
            // second comparison below just repeats the first.
            var systemServerSessionId = Process.GetProcessesByName("SystemServer").FirstOrDefault()?.SessionId ?? dashboardSessionId;
            // For example, client session 2, this process in session 1 and SystemServer in session
            // 2 give sameSession true.
            var sameSession = currentClientSessionId == dashboardSessionId || currentClientSessionId == systemServerSessionId;

            // If the user login/logout is done from the machine in which the dashboard is running,
            // then notify the local dashboard to unlock itself. This is because the message from
            // wcf callbacks take around 90ms to reach the dashboard, which causes visual issues.
            if (machineName == Dns.GetHostName() && sameSession)
            {
                AuthenticateCommandHandler.TriggerUnlockDashboard();
                // If the match came only through the SystemServer session, the exchange trigger
                // also fires.
                if (currentClientSessionId != dashboardSessionId)
                {
                    AuthenticateCommandHandler.TriggerUnlockDashboardExchange();
                }
            }

            NotificationItemBase notification;

            // isUnlock carries IsLockedWindow. An unlock sends LockNotification with PerformLock
            // false and the user id. A fresh logon sends LogOnNotification, which carries no user
            // id.
            if (isUnlock == true)
            {
                notification = new LockNotification
                {
                    PerformLock = false,
                    IsToAll = true,
                    HostName = machineName,
                    UserId = userName,
                    OriginClient = SvcExecutionContext.Current.Info.ClientId,
                    DispatchImmediately = true,
                    ClientSessionID = currentClientSessionId
                };
                SvcExecutionContext.Current.NotifyClient(notification, false);
            }
            else
            {
                notification = new LogOnNotification
                {
                    IsToAll = true,
                    HostName = machineName,
                    OriginClient = SvcExecutionContext.Current.Info.ClientId,
                    DispatchImmediately = true,
                    ClientSessionID = currentClientSessionId
                };

                SvcExecutionContext.Current.NotifyClient(notification, false);
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CanLogOffUserResponse : StaticTargetCommand
    {
        [DataMember]
        public string TokenTarget { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        
        [DataMember]
        public bool IsOperationInProgress { get; set; }

        public override Result Execute()
        {
            var hostName = WcfHeaderHelper.GetHeaderValue<string>(WcfMessageHeaderNames.MachineName);
            var clientSessionId = SvcExecutionContext.Current.Info.Session.TerminalSessionId;
            // The state key joins the host name and terminal session id with no separator; for
            // example, host "PC7" and session 3 give "PC73". The flag passed is the inverse of
            // IsOperationInProgress.
            LogOffManager.UpdateState($"{hostName}{clientSessionId}", TokenTarget, SessionId, !IsOperationInProgress);
            // Always reports success with a null payload; the answer is recorded only through
            // LogOffManager.
            return new ResultObject<string>
            {
                Result = null,
                IsSuccess = true
            };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
       
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class LockUser : StaticTargetCommand
    {
        [DataMember]
        public bool Lock { get; set; }

        [DataMember]
        public string UserId { get; set; }

        public override Result Execute()
        {           
            // notify all client dashboards
            var hostName = WcfHeaderHelper.GetHeaderValue<string>(WcfMessageHeaderNames.MachineName);
            var currentClientSessionId = SvcExecutionContext.Current.Info.Session.TerminalSessionId;
            // The notification is broadcast first, before the local dashboard trigger and the
            // audit. PerformLock takes the value of Lock, so the same command both locks and
            // unlocks.
            var notification = new LockNotification
                               {
                                   PerformLock = this.Lock,
                                   IsToAll = true,
                                   HostName = hostName,
                                   UserId = this.UserId,
                                   OriginClient = SvcExecutionContext.Current.Info.ClientId,
                                   DispatchImmediately = true,
                                   ClientSessionID = currentClientSessionId
                               };
            SvcExecutionContext.Current.NotifyClient(notification, false);

            var dashboardSessionId = Process.GetCurrentProcess().SessionId;
            // Same fallback as in AuthenticateUser: with no SystemServer process, only the
            // dashboard session can match.
            var systemServerSessionId = Process.GetProcessesByName("SystemServer").FirstOrDefault()?.SessionId ?? dashboardSessionId;
            var sameSession = dashboardSessionId == currentClientSessionId || currentClientSessionId == systemServerSessionId;

            // If the user lock is done from the machine in which the dashboard is running,
            // then notify the local dashboard to lock itself. This is because the message from
            // wcf callbacks take around 90ms to reach the dashboard, which causes visual issues.
            if (hostName == Dns.GetHostName() && sameSession)
            {
                AuthenticateCommandHandler.TriggerLockDashboard();
                // The exchange trigger fires only when the match came through the SystemServer
                // session.
                if (dashboardSessionId != currentClientSessionId)
                {
                    AuthenticateCommandHandler.TriggerLockDashboardExchange();
                }
            }
            
            // The audit text follows Lock; for example, Lock false with UserId "op1" records "A
            // user was unlocked [op1]".
            var strEvtLock = this.Lock ? "A user was locked [{0}]" : "A user was unlocked [{0}]";
            SvcExecutionContext.Current.AuditProvider.RecordEvent(
                TrailSeverity.INFORMATION,
                false,
                string.Format(CultureInfo.InvariantCulture, strEvtLock, this.UserId));

            // The payload is the caller's host name as read from the message header.
            return new ResultObject<string> { Result = hostName, IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
}
