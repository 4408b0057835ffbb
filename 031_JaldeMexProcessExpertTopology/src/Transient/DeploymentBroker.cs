using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Deployment Broker facade object for the common mechanisms from the deployment and execution for the
    /// applications using the M580 topology models.
    /// The Broker will consume the registered plug-ins implementing the <see cref="IDeploymentBrokerExtension"/>
    /// in order to provide the services to deploy, execute for a given engine type usign an specific system.
    /// This class uses the Singleton pattern to avoid initialization penalty during activation and is multithread
    /// safe.
    /// </summary>
    public class DeploymentBroker
    {
        /// <summary>
        /// Lazy creation defers building the broker, and any extension lookup, until Instance is
        /// first read.
        /// </summary>
        private static readonly Lazy<DeploymentBroker> LazyInstance = new Lazy<DeploymentBroker>(() => new DeploymentBroker());
        private static readonly object SyncRoot = new object();

        private bool isInitialized;
        private readonly List<IDeploymentBrokerExtension> deployExtensions = new List<IDeploymentBrokerExtension>();
        private readonly List<IExecutionBrokerExtension> executionExtensions = new List<IExecutionBrokerExtension>();

        private DeploymentBroker()
        {
        }

        /// <summary>
        /// Singleton instance to be consume by the different applications and add-ins. This service is
        /// multi-thread safe.
        /// </summary>
        public static DeploymentBroker Instance
        {
            get
            {
                var instance = LazyInstance.Value;
                if (instance != null)
                {
                    // Every read of Instance takes this lock, so two threads cannot run Initialize
                    // together and fill the extension lists twice.
                    lock (SyncRoot)
                    {
                        instance.Initialize();
                    }
                }

                return instance;
            }
        }
        /// <summary>
        /// Initialize the broker acquiring the extensions.
        /// </summary>
        private void Initialize()
        {
            // Initialize runs on every Instance access; this flag makes only the first call load
            // extensions, so the lists never hold duplicates.
            if (isInitialized)
            {
                return;
            }

            var extensionManager = SvcExecutionContext.Current.ServiceHub.ExtensionManager;
            deployExtensions.AddRange(extensionManager.GetExtension<IDeploymentBrokerExtension>(typeof(DeploymentBroker)));
            executionExtensions.AddRange(extensionManager.GetExtension<IExecutionBrokerExtension>(typeof(DeploymentBroker)));
            // Set only after both lists are filled; if an extension lookup throws, the flag stays
            // false and the next access retries, appending to whatever was already added.
            isInitialized = true;
        }

        /// <summary>
        /// Gets the different deployment contexts given an engine.
        /// </summary>
        /// <param name="target">Engine target from which the available deployment contexts will be created.</param>
        /// <returns>Possible deployment contexts given the parameters.</returns>
        public IList<DeploymentContext> GetDeploymentContexts(IEngine target)
        {
            // Only extensions reporting support for this engine contribute; an engine no extension
            // supports yields an empty list, not null.
            var supportedExtensions = deployExtensions.Where(e => e.IsSupported(target));
            var deployerList = new List<DeploymentContext>();

            foreach (var extension in supportedExtensions)
            {
                var deployServices = extension.GetDeployService(target);
                // Extensions that return no deploy services are skipped, so every context in the
                // result has at least one service.
                if (deployServices.Any())
                {
                    IDeployable deployObject = null;
                    // The first service returned by the extension is treated as the active one.
                    var activeServ = deployServices.FirstOrDefault();
                    // The deployable stays null when the active service has no deployment records;
                    // only the first record's last deployed object is used.
                    if (activeServ.DeploymentInfo != null && activeServ.DeploymentInfo.Count > 0)
                    {
                        deployObject = activeServ.DeploymentInfo[0].LastDeployed;
                    }

                    deployerList.Add(
                        new DeploymentContext {
                            DeploymentServices = deployServices,
                            DeploymentService = activeServ,
                            Engine = target,
                            Deployable = deployObject
                        }
                        );
                }                
            }

            return deployerList;
        }

        /// <summary>
        /// Gets the deployment context given an engine and a specific service type.
        /// </summary>
        /// <param name="target">Engine target from which the available deployment contexts will be created.</param>
        /// <param name="serviceType">Name of the system that the consumer wants to obtain the deployment context.</param>
        /// <returns>Deployment context given the parameters, or null if no deployment service is available.</returns>
        public DeploymentContext GetDeploymentContext(IEngine target, string serviceType)
        {
            // Null is returned when no extension supports this engine and service type; the null
            // return below covers only the case of an extension returning no services.
            var supportedExtension = deployExtensions.FirstOrDefault(e => e.IsSupported(target, serviceType));
            if (supportedExtension == null)
            {
                return null;
            }

            var deployServices = supportedExtension.GetDeployService(target);

            if (deployServices.Any())
            {
                IDeployable deployObject = null;
                var activeServ = deployServices.FirstOrDefault();
                if (activeServ.DeploymentInfo != null && activeServ.DeploymentInfo.Count > 0)
                {
                    deployObject = activeServ.DeploymentInfo[0].LastDeployed;
                }

                return new DeploymentContext
                {
                    DeploymentServices = deployServices,
                    DeploymentService = activeServ,
                    Engine = target,
                    Deployable = deployObject
                };
            }

            // Reached only when a supporting extension exists but offers no deployment service.
            return null;
        }

        /// <summary>
        /// Gets the different execution contexts given an engine.
        /// </summary>
        /// <param name="target">Engine target from which the available execution contexts will be created.</param>
        /// <returns>Possible execution contexts for the given engine.</returns>
        public IList<ExecutionContext> GetExecutionContexts(IEngine target)
        {
            // Same selection as for deployment contexts, but over the execution extensions; the
            // standby execution service is never set here.
            var supportedExtensions = executionExtensions.Where(e => e.IsSupported(target));
            var executerList = new List<ExecutionContext>();

            foreach (var extension in supportedExtensions)
            {
                var execService = extension.GetExecutionService(target);
                // Extensions returning no execution services add nothing to the result.
                if (execService.Any())
                {
                    IDeployable deployObject = null;
                    var activeServ = execService.FirstOrDefault();
                    if (activeServ.DeploymentInfo != null && activeServ.DeploymentInfo.Count > 0)
                    {
                        deployObject = activeServ.DeploymentInfo[0].LastDeployed;
                    }

                    executerList.Add(
                        new ExecutionContext
                        {
                            ExecutionServices = execService,
                            ExecutionService = activeServ,
                            Engine = target,
                            Deployable = deployObject
                        }
                        );
                }

            }
            
            return executerList;
        }
    }
}
