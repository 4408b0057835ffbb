/*
 * Keeps one shared broker that forwards deployment, execution, backup, restore, icon and
 * participant-name requests to a selector chosen from host extensions. The selectors are collected
 * once, on the first read of Instance, from extensions whose frame content type is
 * DeploymentBroker. Most methods pick the first selector that reports support for the given
 * service and, for deployment contexts, the requested operation. When nothing matches, methods
 * return null, an empty string or false, or do nothing. Since the first match wins, the order of
 * the extension list decides which selector handles a request when several qualify.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public class DeploymentBroker
    {
        /// <summary>
        /// Lazy runs the private constructor at most once, so every Instance read shares one
        /// broker.
        /// </summary>
        private static Lazy<DeploymentBroker> lazyInstance = new Lazy<DeploymentBroker>(() =>
        {
            return new DeploymentBroker();
        });

        /// <summary>
        /// Stays false until the selector list has been built, so the extension scan in Initialize
        /// happens only once.
        /// </summary>
        private bool isInitialized;

        private DeploymentBroker()
        {
        }

        #region Properties

        private IEnumerable<IDeployableSelector> DeployableSelectors { get; set; }

        #endregion Properties

        /// <summary>
        /// Callers get an instance whose DeployableSelectors is already set, which the lookups
        /// below rely on.
        /// </summary>
        public static DeploymentBroker Instance
        {
            get
            {
                DeploymentBroker instance = lazyInstance.Value;
                // Called on every read; after the first call the flag makes it a cheap no-op.
                instance.Initialize();
                return instance;
            }
        }

        public void Initialize()
        {
            if (!this.isInitialized)
            {
                IEnumerable<IClientExtension> deployableSelectorsExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions((ext) =>
                {
                    // Only extensions registered for the DeploymentBroker content type are
                    // candidates.
                    return ext.FrameContentType == typeof(DeploymentBroker);
                });

                // OfType drops matching extensions that are not selectors, and copying into a List
                // fixes the set, so later lookups do not query the host again.
                this.DeployableSelectors = new List<IDeployableSelector>(deployableSelectorsExtensions.OfType<IDeployableSelector>());

                this.isInitialized = true;
            }
        }

        public IDeployable GetDeployable(DeploymentContext context, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel, string deployOperationName, IEnumerable<Guid> deployables = null)
        {
            // The deployment-context overload checks support for EngineOperation.Deploy, while the
            // execution-context overload below checks only the execution service.
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.DeploymentService, EngineOperation.Deploy));
            if (deployableSelector != null)
            {
                return deployableSelector.GetDeployable(context.Engine, frameSession, parentViewModel, deployOperationName, deployables);
            }

            return null;
        }

        public IDeployable GetDeployable(ExecutionContext context, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel, string deployOperationName, IEnumerable<Guid> deployables = null)
        {
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.ExecutionService));
            if (deployableSelector != null)
            {
                return deployableSelector.GetDeployable(context.Engine, frameSession, parentViewModel, deployOperationName, deployables);
            }

            return null;
        }

        public void DeployChanges(DeploymentContext context, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel)
        {
            // Support is checked for DeployChanges, not Deploy, so a selector that handles only
            // full deploys is not picked here.
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.DeploymentService, EngineOperation.DeployChanges));
            if (deployableSelector != null)
            {
                deployableSelector.DeployChanges(context, frameSession, parentViewModel);
            }
        }

        public void UpdateControlProject(ExecutionContext executionContext, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel)
        {
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(executionContext.ExecutionService));
            if (deployableSelector != null)
            {
                deployableSelector.UpdateControlProject(executionContext, frameSession, parentViewModel);
            }
        }

        public bool IsSupportedContext(DeploymentContext context, EngineOperation engineOperation)
        {
            // Answers false before searching when there are no selectors, so an empty extension
            // set reads as unsupported.
            if (this.DeployableSelectors == null || !this.DeployableSelectors.Any())
            {
                return false;
            }

            IDeployableSelector supportedDeployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.DeploymentService, engineOperation));

            if (supportedDeployableSelector != null)
            {
                return true;
            }

            return false;
        }

        public void PerformDeploy(DeploymentContext deploymentContext, ViewFrameSession frameSession, EngineViewModel parentViewModel)
        {
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(deploymentContext.DeploymentService, EngineOperation.Deploy));

            if (deployableSelector != null)
            {
                deployableSelector.PerformDeploy(deploymentContext, frameSession, parentViewModel);
            }
        }

        public void PerformBackupData(ExecutionContext context, ViewFrameSession frameSession, EngineViewModel parentViewModel,
            BackupEngineData innerCommand)
        {
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.ExecutionService));

            if (deployableSelector != null)
            {
                deployableSelector.PerformBackupData(context, frameSession, parentViewModel, innerCommand);
            }
        }

        public void PerformRestoreData(ExecutionContext context, ViewFrameSession frameSession, EngineViewModel parentViewModel,
           RestoreEngineData innerCommand)
        {
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(context.ExecutionService));

            if (deployableSelector != null)
            {
                deployableSelector.PerformRestoreData(context, frameSession, parentViewModel, innerCommand);
            }
        }

        public Geometry GetIcon(ExecutionContext executionContext, out string iconBrushKey)
        {
            // The out value is set before the search so callers get an empty key, not an unset
            // one, when no selector matches.
            iconBrushKey = string.Empty;
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(executionContext.ExecutionService));
            if (deployableSelector != null)
            {
                return deployableSelector.GetSectionIcon(out iconBrushKey);
            }

            return null;
        }

        /// <summary>
        /// Returns the name of the participant for a deployment service on which the deployment
        /// needs to be executed.
        /// </summary>
        public string RetrieveParticipantName(IDeploymentService deploymentService, EngineOperation operation)
        {
            // Finds a selector by deployment service and operation, so the same service can map to
            // different selectors for Deploy and DeployChanges.
            IDeployableSelector deployableSelector =
              this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(deploymentService, operation));
            if (deployableSelector != null)
            {
                return deployableSelector.RetrieveParticipantName();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the name of the participant for an execution service on which the execution needs to be executed.
        /// </summary>
        public string RetrieveParticipantName(IExecutionService executionService)
        {
            IDeployableSelector deployableSelector =
               this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(executionService));
            if (deployableSelector != null)
            {
                return deployableSelector.RetrieveParticipantName();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the name of the participant for a service handler (execution or deployment) on which the operation needs to be executed.
        /// </summary>
        public string RetrieveParticipantName(ServiceHandler service)
        {
            IDeployableSelector deployableSelector =
               this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(service));

            if (deployableSelector != null)
            {
                return deployableSelector.RetrieveParticipantName();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same ServiceHandler lookup as RetrieveParticipantName but asks the selector for
        /// its specific name, with an empty string when none matches.
        /// </summary>
        public string RetrieveParticipantSpecificName(ServiceHandler service)
        {
            IDeployableSelector deployableSelector =
               this.DeployableSelectors.FirstOrDefault(h => h.IsSupported(service));

            if (deployableSelector != null)
            {
                return deployableSelector.RetrieveParticipantSpecificName();
            }

            return string.Empty;
        }

        public bool IsEngineDeployed(ISecuredServiceHandler executionService)
        {
            // No support check is made: the first selector in extension order answers for every
            // service, and false is returned when there are none.
            IDeployableSelector deployableSelector = this.DeployableSelectors.FirstOrDefault();

            return deployableSelector != null && deployableSelector.IsEngineDeployed(executionService);
        }

        public string GetServiceHandlerPort(ServiceHandler serviceHandler)
        {
            var selector = this.DeployableSelectors.FirstOrDefault();
            // With no selectors the null-conditional yields null, not the empty string the
            // participant-name methods return.
            return selector?.GetServiceHandlerPort(serviceHandler);
        }
    }
}
