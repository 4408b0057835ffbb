namespace JaldeMex.ProcessExpert.Topology
{
    using System;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;

    /// <summary>
    /// Helper class for deployment failure atomic execution.
    /// </summary>
    public static class DeploymentFailureLoggerHelper
    {
        /// <summary>
        /// Sets the deployment failure.
        /// </summary>
        /// <param name="deploymentContext">The Deployment context.</param>
        /// <param name="action">The action which caused failure.</param>
        /// <param name="details">The details as to why the failure happened.</param>
        /// <returns>Deployment Failure Logger key.</returns>
        public static long SetDeploymentFailure(IEngine deploymentContext, string action, string details)
        {
            // Zero is returned when the context is not a ControllerBase, so callers can tell that
            // nothing was logged.
            long deploymentFailureLoggerKey = 0;
            var engine = deploymentContext as ControllerBase;

            if (engine != null)
            {
                // A fresh client session and a global service scope are built because the logger
                // has to be created inside an execution context with a data provider.
                var clientSt = new ClientSession(Guid.NewGuid(), new User(), true);
                var contextInfo = new ContextInfo(clientSt, "GLOBAL", string.Empty, new InvocationInfo(), Guid.Empty, Guid.Empty, string.Empty);
                var svcScope = new SvcExecutionContextScope("GLOBAL", contextInfo, PlatformServiceHub.Instance, new DataProviderInitializer());

                // FullPath is read before the request runs, outside the scoped execution.
                string fullPath = engine.FullPath;

                // The key is assigned inside the callback, so the return value depends on
                // ExecuteRequest running it before it returns.
                svcScope.ExecuteRequest(() =>
                {
                    var logger = new DeploymentFailureLogger(fullPath, true, engine.Database, action, details);
                    deploymentFailureLoggerKey = logger.Key;
                });
            }

            return deploymentFailureLoggerKey;
        }

        /// <summary>
        /// Resets the deployment failure.
        /// </summary>
        /// <param name="key">The key for Deployment Failure Logger.</param>
        /// <param name="engine">The contextual engine.</param>
        public static void ResetDeploymentFailure(long key, IEngine engine)
        {
            // Mirrors SetDeploymentFailure: for any other engine type nothing is reset, so a key
            // obtained from that method as zero is never opened.
            if (engine is ControllerBase)
            {
                var clientSt = new ClientSession(Guid.NewGuid(), new User(), true);
                var contextInfo = new ContextInfo(clientSt, "GLOBAL", string.Empty, new InvocationInfo(), Guid.Empty, Guid.Empty, string.Empty);
                var svcScope = new SvcExecutionContextScope("GLOBAL", contextInfo, PlatformServiceHub.Instance, new DataProviderInitializer());

                svcScope.ExecuteRequest(() =>
                {
                    // The logger is opened by key inside a new global scope, because the record is
                    // not tied to the caller's context.
                    var logger = SvcExecutionContext.Current.DataProvider.Open<DeploymentFailureLogger>(key);
                    logger.Evict();
                });
            }
        }
    }
}
