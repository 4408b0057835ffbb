/*
 * When the server reports it has started, reports the deployment failure records left in the data
 * store. It opens a GLOBAL execution scope under a fresh client session, loads every
 * DeploymentFailureLogger, keeps them in a local list and evicts each one. It then opens a scope
 * named after each record's SystemName and sends a controller notification built from that
 * record's operation name, controller name and details, followed by an audit warning. Deploy and
 * DeployChanges register a failure through DeploymentFailureLoggerHelper before they work and
 * reset it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    public static class CheckInOnServerStart
    {
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "serviceHub", Justification = "service hub not required but added becaue of structure of event subscriber")]
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        public static void SetContextInformationForServer(object serviceHub, ServerStatusNotification notification)
        {
            // Every other server status is ignored.
            if (notification.Status == ServerStatus.Started)
            {
                // Keeps the records reachable outside the lambda, because the notifications are
                // sent after the GLOBAL scope's request has finished.
                IList<DeploymentFailureLogger> logger = new List<DeploymentFailureLogger>();

                ClientSession clientSession = new ClientSession(Guid.NewGuid(), new User(), true);
                var globalContext = new ContextInfo(clientSession, "GLOBAL", string.Empty, new InvocationInfo(), Guid.Empty, Guid.Empty, string.Empty);

                SvcExecutionContextScope scope1 = new SvcExecutionContextScope("GLOBAL", globalContext, PlatformServiceHub.Instance, new DataProviderInitializer());
                scope1.ExecuteRequest(() =>
                {
                    IList<DeploymentFailureLogger> logger1 = SvcExecutionContext.Current.DataProvider.All<DeploymentFailureLogger>();
                    logger.AddRange(logger1);
                    // Each record is evicted inside the GLOBAL scope, before any notification is
                    // sent.
                    foreach (DeploymentFailureLogger deploymentFailureLogger in logger1)
                    {
                        deploymentFailureLogger.Evict();
                    }
                });

                foreach (DeploymentFailureLogger failureLogger in logger)
                {
                    string entityPath = failureLogger.ControllerName;
                    
                    // Each record is reported in a context named after its own system, reusing the
                    // single client session created above.
                    var context = new ContextInfo(clientSession, failureLogger.SystemName, string.Empty, new InvocationInfo(), Guid.Empty, Guid.Empty, string.Empty);
                    SvcExecutionContextScope scope = new SvcExecutionContextScope(failureLogger.SystemName, context, PlatformServiceHub.Instance, new DataProviderInitializer());
                    scope.ExecuteRequest(() =>
                    {
                        NotificationHelper.SendNotification(failureLogger.OperationName, entityPath, failureLogger.Details, "Controller", false);
                        SvcExecutionContext.Current.AuditProvider.Warning();
                    });
                }
            }
        }
    }
}
