/*
 * Serializable user commands for the topology layer: password validation against secured service
 * handlers, deployment and refine-online operations on engines, and abstract bases for
 * handler-style commands and for service handler creation. The commands follow the UserCommand
 * pattern, in which Initialize sets display text or gathers state, CanExecute gates execution, and
 * Execute returns a Result or a typed ResultObject. Password and deployment commands frame their
 * core call in two ways: with using-scoped transaction records, or with deployment-failure set and
 * reset calls paired in finally blocks. Several commands cast Target directly to IEngine,
 * BaseEntity or ServiceHandler, so a command whose Target is another type throws
 * InvalidCastException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.VmEssentials.Info;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    /// <summary>
    /// Validates old passwords for several secured service handlers of one engine in a single
    /// transaction. It reports a validity flag for each handler, plus an overall flag that is true
    /// only when every entry validated.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ValidateMultiplePasswords : UserCommand
    {
        [DataMember]
        public List<ServiceHandlerPasswordInfo> ServiceHandlersPasswordInfo { get; set; }

        [DataMember]
        public IEngine Engine { get; set; }

        public override Result Execute()
        {
            var isSuccess = true;
            var validatePasswordResult = new ValidateMultiplePasswordResult();
            // The copy is a new list over the same ServiceHandlerPasswordInfo objects. They must
            // be reference types, since the loop assigns IsValidPassword through FirstOrDefault,
            // so setting IsValidPassword below also updates the entries of
            // ServiceHandlersPasswordInfo.
            validatePasswordResult.ServiceHandlersPasswordResult =
                new List<ServiceHandlerPasswordInfo>(this.ServiceHandlersPasswordInfo);
            // Only handlers that implement ISecuredServiceHandler can validate passwords, and each
            // requested identifier is looked up in this list.
            var secureServiceHandlers = Engine.ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();

            // The engine's first handler, secured or not, only supplies the root entity path for
            // the transaction record. The variable is reassigned for each item inside the loop.
            ServiceHandler serviceHandler = this.Engine.ServiceHandlers.FirstOrDefault();
            var childOperationData = serviceHandler.Parent.RootEntity.FullPath;
            using (var transactionRecord = new JaldeMex.ProcessExpert.Core.Helper.TransactionRecord(
                "Validate Password",
                childOperationData,
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "{0} {1}",
                    "Validate Password",
                    serviceHandler.Engine.Identifier),
                secureServiceHandlers.FirstOrDefault()?.ServiceType))
            {
                foreach (var secureServiceHandlerPwdInfo in this.ServiceHandlersPasswordInfo)
                {
                    // Lookup is by Identifier. The match serves as the ISecuredServiceHandler that
                    // validates and, through the cast, as the ServiceHandler that supplies the
                    // path and names for the notification.
                    var secureServiceHandler = secureServiceHandlers.FirstOrDefault(x => ((ServiceHandler)x).Identifier == secureServiceHandlerPwdInfo.ServiceHandlerIdentifier);
                    serviceHandler = secureServiceHandler as ServiceHandler;
                    // An empty or null OldPassword is passed on as a null SecureString instead of
                    // being converted.
                    var oldSecuredPassword = !string.IsNullOrEmpty(secureServiceHandlerPwdInfo.OldPassword) ? FoundationUtils.EncryptorRsa.StringToSecureString(secureServiceHandlerPwdInfo.OldPassword) : null;
                    string engineHandlerInformation = serviceHandler.Engine.Identifier;
                    // The handler identifier is appended only when the engine has more than one
                    // secured handler, so the notifications can be told apart. For example, engine
                    // E1 with handlers H1 and H2 gives "Validate Password E1 [H2]", while a single
                    // handler gives "Validate Password E1".
                    if (secureServiceHandlers.Count > 1)
                    {
                        engineHandlerInformation = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "{0} [{1}]",
                            engineHandlerInformation,
                            serviceHandler.Identifier
                        );
                    }

                    JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification(
                        "Validate Password",
                        serviceHandler.FullPath,
                        string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "{0} {1}",
                            "Validate Password",
                            engineHandlerInformation
                        ),
                        serviceHandler.EntityType);
                    var resultValidatePassword = secureServiceHandler.ValidatePassword(oldSecuredPassword, secureServiceHandlerPwdInfo.IsTemporaryPassword);
                    // Writes the validity onto the matching entry of the result list, found by the
                    // same identifier. If an identifier appears twice, FirstOrDefault updates the
                    // first entry both times.
                    validatePasswordResult.ServiceHandlersPasswordResult.FirstOrDefault(x=>x.ServiceHandlerIdentifier == secureServiceHandlerPwdInfo.ServiceHandlerIdentifier).IsValidPassword = resultValidatePassword.IsValidPassword;
                }
                // An empty request list gives true, because All over an empty sequence is true.
                // Complete is set before the using block disposes the record.
                isSuccess = validatePasswordResult.ServiceHandlersPasswordResult.All(x=>x.IsValidPassword);
                transactionRecord.Complete = isSuccess;
            }

            if (!isSuccess)
            {
                // A failed validation is also reported to the audit provider of the current
                // execution context. IsSuccess then carries the same value as the aggregate flag.
                JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Failed();
            }
            validatePasswordResult.IsSuccess = isSuccess;
            
            return validatePasswordResult;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.DisplayName = "Change Password";
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Deploy.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ValidatePassword : UserCommand
    {
        [DataMember]
        public string OldPassword { get; set; }

        [DataMember]
        public IEngine Engine { get; set; }

        [DataMember]
        public bool IsTemporaryPassword { get; set; }

        [DataMember]
        public ServiceHandler TargetServiceHandler { get; set; }

        /// <summary>
        /// Validates one old password against the explicit TargetServiceHandler or, when none is
        /// given, against the engine's first secured handler.
        /// </summary>
        public override Result Execute()
        {
            // Starts as a default result, so an engine with no secured handlers falls through with
            // IsValidPassword false. That triggers the audit failure below, while IsSuccess is
            // still set to true.
            var validatePasswordResult = new ValidatePasswordResult();
            var secureServiceHandlers = Engine.ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            ISecuredServiceHandler secureServiceHandler = null;

            if (secureServiceHandlers.Count > 0)
            {
                if (this.TargetServiceHandler == null)
                {
                    secureServiceHandler = secureServiceHandlers.First();
                }
                else
                {
                    // TargetServiceHandler is cast, not looked up: it must implement
                    // ISecuredServiceHandler, or the cast throws.
                    secureServiceHandler = (ISecuredServiceHandler)this.TargetServiceHandler;
                }
                var serviceHandler = secureServiceHandler as ServiceHandler;

                string engineHandlerInformation = serviceHandler.Engine.Identifier;
                // As in the multi-password command, the bracketed handler identifier is added only
                // when the engine has more than one secured handler.
                if (secureServiceHandlers.Count > 1)
                {
                    engineHandlerInformation = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0} [{1}]",
                        engineHandlerInformation,
                        serviceHandler.Identifier
                    );
                }

                // Unlike the multi-password command, the transaction record here is opened at the
                // chosen handler's own path, not at the root entity path.
                using (var transactionRecord = new JaldeMex.ProcessExpert.Core.Helper.TransactionRecord(
                    "Validate Password",
                    serviceHandler.FullPath,
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0} {1}",
                        "Validate Password",
                        engineHandlerInformation),
                    secureServiceHandler.ServiceType))
                {
                    var oldSecuredPassword = !string.IsNullOrEmpty(OldPassword) ? FoundationUtils.EncryptorRsa.StringToSecureString(this.OldPassword) : null;
                    // The handler's result replaces the default object, and the transaction is
                    // marked complete only when the password validated.
                    validatePasswordResult = secureServiceHandler.ValidatePassword(oldSecuredPassword, IsTemporaryPassword);
                    transactionRecord.Complete = validatePasswordResult.IsValidPassword;
                }
            }
            if (!validatePasswordResult.IsValidPassword)
            {
                JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Failed();
            }
            // IsSuccess reports that the command ran, not that the password was valid; callers
            // read IsValidPassword for that.
            validatePasswordResult.IsSuccess = true;
            return validatePasswordResult;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.DisplayName = "Change Password";
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ValidateMultiplePasswordResult : Result
    {
        [DataMember]
        public List<ServiceHandlerPasswordInfo> ServiceHandlersPasswordResult { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ValidatePasswordResult : Result
    {
        [DataMember]
        public bool IsValidPassword { get; set; }

        [DataMember]
        public bool IsTemporaryPassword { get; set; }
    }

    /// <summary>
    /// Notification item for deployment polling, carrying a header and details plus flags for
    /// completion with warnings and for whether it concerns a deployment. The constructor sets only
    /// the two strings and leaves both flags false.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class DeploymentPollingNotification : NotificationItemBase
    {
        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Details { get; set; }

        [DataMember]
        public bool CompletedWithWarnings { get; set; }

        [DataMember]
        public bool IsDeployment { get; set; }

        public DeploymentPollingNotification(string header, string details)
        {
            this.Header = header;
            this.Details = details;
        }
    }
    /// <summary>
    /// Holds the deployment context for redeploying the target engine for ServiceType. Execute
    /// always throws NotSupportedException, so the command carries only the state that Initialize
    /// fills.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class RedeploymentGroup : UserCommand
    {
        [DataMember]
        public Transient.DeploymentContext DeploymentOption { get; set; }

        [DataMember]
        public string ServiceType { get; set; }

        public override bool CanExecute()
        {
            return this.DeploymentOption != null;
        }

        public override Result Execute()
        {
            throw new System.NotSupportedException();
        }

        public override void Initialize()
        {
            // Target must be an IEngine. CanExecute becomes true only if the broker returns a
            // non-null context here, so Initialize must run before CanExecute.
            DeploymentOption = DeploymentBroker.Instance.GetDeploymentContext((IEngine)this.Target, this.ServiceType);
        }
    }

    /// <summary>
    /// Same shape as RedeploymentGroup: Initialize fetches the deployment context for the target
    /// engine and ServiceType, CanExecute requires that context to be non-null, and Execute always
    /// throws NotSupportedException.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class DeploymentGroup : UserCommand
    {
        [DataMember]
        public Transient.DeploymentContext DeploymentOption { get; set; }

        [DataMember]
        public string ServiceType { get; set; }

        public override bool CanExecute()
        {
            return this.DeploymentOption != null;
        }

        public override Result Execute()
        {
            throw new System.NotSupportedException();
        }

        public override void Initialize()
        {
            DeploymentOption = DeploymentBroker.Instance.GetDeploymentContext((IEngine)this.Target, this.ServiceType);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateAdditionalEngineInformationForBackupData : UserCommand
    {
        public override Result Execute()
        {
            // Uses the first execution context the broker knows for the engine or, when there is
            // none, a new context holding only the engine. The chosen context's ExecutionService
            // and Deployable drive the lookup.
            var context = DeploymentBroker.Instance.GetExecutionContexts((IEngine)this.Target).FirstOrDefault() ?? new Transient.ExecutionContext { Engine = (IEngine)this.Target };
            var executionService = context.ExecutionService;
            var backupEngineDataInfo = executionService.FindAdditionalEngineInfoForBackupData(context.Deployable);

            // Whatever the lookup returns, including null, is reported with IsSuccess true.
            return new ResultObject<BackupEngineDataInfo> { IsSuccess = true, Result = backupEngineDataInfo };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CloseWrapWindowForRefineOnline : StaticTargetCommand
    {
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // Acts on the first DeploymentInfo entry only, so DeploymentInfo must hold at least
            // one entry. The true argument is passed unchanged to CloseRefineOnlineEditor.
            ExecutionService.CloseRefineOnlineEditor(ExecutionService.DeploymentInfo[0], true);
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class LockEntityForRefineOnline : StaticTargetCommand
    {
        [DataMember]
        public DeploymentInfo DeployInformation { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // The target and the deployed content are locked under the same identifier, with the
            // reason "Refining Online", within the current frame scope.
            string identifier = string.Empty;
            var baseEntity = this.Target as EthernetBaseEntity;
            var serviceHandler = this.Target as ServiceHandler;
            if (baseEntity != null)
            {
                baseEntity.LockForModificationWithinFrameScope(baseEntity.Identifier, "Refining Online");
                identifier = baseEntity.Identifier;
            }
            else if (serviceHandler != null)
            {
                // For a service handler the identifier joins engine and handler: engine E1 and
                // handler H2 give "E1[H2]". With a null Engine, the null-conditional yields null,
                // which concatenates as empty and gives "[H2]".
                identifier = serviceHandler.Engine?.Identifier + "[" + serviceHandler.Identifier + "]";
                serviceHandler.LockForModificationWithinFrameScope(identifier, "Refining Online");
            }

            // The deployed content is locked whether or not the target matched either type; for
            // any other target, identifier is still string.Empty. DeployInformation must be set.
            this.DeployInformation.DeployedContent.LockForModificationWithinFrameScope(identifier, "Refining Online");
           
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class Synchronize : StaticTargetCommand
    {
        [DataMember]
        public Transient.ExecutionContext ExecutionContext { get; set; }

        [DataMember]
        public string ConnectionIpAddress { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            IEngine targetEngine = (IEngine)this.Target;

            // Registers a failure entry for the engine before syncing. The returned ticks identify
            // that entry for ResetDeploymentFailure in the finally block, which runs whether
            // Synchronize returns or throws. The crash message therefore stays only if the process
            // ends before that reset.
            long ticks = DeploymentFailureLoggerHelper.SetDeploymentFailure(targetEngine, "Sync (Primary->Standby)", string.Format(CultureInfo.InvariantCulture, "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation again", "Sync (Primary->Standby)"));

            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Record(new ActionData { Action = "Sync (Primary->Standby)", Entity = targetEngine.Identifier, Message = string.Empty, EntityType = ((BaseEntity)targetEngine).EntityType });
        
            try
            {
                // Progress "Completed" is recorded only after Synchronize returns; an exception
                // skips it and propagates to the caller.
                ExecutionContext.ExecutionService.Synchronize(this.ConnectionIpAddress);
                JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                return new Result { IsSuccess = true };
            }
            finally
            {
                DeploymentFailureLoggerHelper.ResetDeploymentFailure(ticks, targetEngine);
            }
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class RefineOnline : StaticTargetCommand
    {
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        [DataMember]
        public string ConnectionIpAddress { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Record(new ActionData { Action = "Open Refine Online Editor", Entity = ((IEngine)this.Target).Identifier, Message = string.Empty, EntityType = ((BaseEntity)this.Target).EntityType });
            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            // The audit record and In-Progress are written before the editor is opened for the
            // first DeploymentInfo entry at the given connection address.
            var displayMessage = ExecutionService.RefineOnline(ExecutionService.DeploymentInfo[0], this.ConnectionIpAddress);
            // A null message marks the audit progress as Not successful. The returned result still
            // has IsSuccess true and carries the null message.
            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress(displayMessage != null ? "Completed" : "Not successful", "Open Refine Online Editor");

            return new ResultObject<DisplayInfoMessage> { Result = displayMessage, IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class BuildAndDeployChanges : StaticTargetCommand
    {
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        [DataMember]
        public Transient.EngineInformation EngineInformation { get; set; }

        public override Result Execute()
        {
            IEngine targetEngine = (IEngine)this.Target;

            // Uses the same set and reset framing as Synchronize, with a message that points the
            // user back to the refine online editor.
            long ticks = DeploymentFailureLoggerHelper.SetDeploymentFailure(targetEngine, "Build and Deploy Changes", string.Format(CultureInfo.InvariantCulture, "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation in refine online editor again", "Build and Deploy Changes"));
            
            string entityType = ((BaseEntity)targetEngine).EntityType;
            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Record(new ActionData { Action = "Build and Deploy Changes", Entity = targetEngine.Identifier, Message = string.Empty, EntityType = entityType });
            JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            try
            {
                var result = ExecutionService.BuildAndDeployChanges(ExecutionService.DeploymentInfo[0], this.EngineInformation);
                // The result must be a BuildAndDeployChangesResult, or this cast throws
                // InvalidCastException.
                var buildAndDeployChangesResult = (JaldeMex.ProcessExpert.Topology.Commands.Execution.BuildAndDeployChangesResult)result;
                // This progress reflects the build alone; a failed standby deployment is handled
                // by the next check.
                JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress(buildAndDeployChangesResult.IsBuildChangeSuccess ? "Completed" : "Not successful", entityType);

                // A failed build or a failed standby deployment records Not successful and an
                // audit failure. The original result object is returned unchanged in both cases,
                // so its own IsSuccess stands.
                if (!buildAndDeployChangesResult.IsBuildChangeSuccess || buildAndDeployChangesResult.IsStandbyDeployChangesFailed)
                {
                    JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                    JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Failed();
                }

                return result;
            }
            finally
            {
                DeploymentFailureLoggerHelper.ResetDeploymentFailure(ticks, targetEngine);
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

    #region IServiceHandlerClient

    /// <summary>
    /// Base for handler-style commands. Execute is sealed and delegates to ExecuteResult, which by
    /// default runs the void Handle and reports success, so subclasses override Handle or
    /// ExecuteResult instead of Execute. Initialize enables the command, and CanExecute is always
    /// true.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public abstract class Command : UserCommand
    {
        [DataMember]
        public Data.Entity Aggregate { get; set; }

        public override void Initialize()
        {
            this.IsEnabled = true;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public sealed override Result Execute()
        { 
            return ExecuteResult();
        }

        protected virtual Result ExecuteResult()
        {
            Handle();
            return new Result() { IsSuccess = true };
        }

        public virtual void Handle()
        {
        }
    }

    /// <summary>
    /// Typed variant whose ExecuteResult wraps the value of its own T-returning Handle in a
    /// ResultObject&lt;T&gt;. The inherited void Handle is not called on this path, and the default
    /// Handle returns null.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public abstract class Command<T> : Command where T : class
    {
        protected override Result ExecuteResult()
        {
            return new ResultObject<T>() { Result = Handle(), IsSuccess = true };
        }

        public virtual T Handle()
        {
            return default(T);
        }
    }

    /// <summary>
    /// Base for commands that create a service handler on a station node from a template selected
    /// by the "Hardware Family" attribute matching HardwareFamilyValue.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public abstract class CreateServiceHandler : StaticTargetCommand
    {
        public abstract string HardwareFamilyValue { get; }

        protected Templatization.Template TemplateInfo { get; private set; }

        public override Result Execute()
        {
            var returnValue = new ResultObject<ServiceHandler>();

            Templatization.Template templateInfo;
            // Target is passed as a StationNode, so any other target type arrives as null. When no
            // template is obtained, the command aborts with UserCanceledMsg instead of returning a
            // failed result.
            if (CreateEntityHelper.GetTemplates(Target as StationNode, "Hardware Family", HardwareFamilyValue, out templateInfo))
            {
                // TemplateInfo is set before Create runs, so Create implementations can read the
                // chosen template.
                TemplateInfo = templateInfo;
                returnValue.Result = this.Create();
                returnValue.IsSuccess = true;
            }
            else
            {
                throw new Core.Exceptions.AbortOperationException(this.UserCanceledMsg);
            }

            return returnValue;
        }

        public abstract ServiceHandler Create();

        public abstract string UserCanceledMsg { get; }
    }
    #endregion
}
