/*
 * Lets the deployment broker handle Vjc supervision on station nodes. The broker extension accepts
 * only StationNode targets, and its two-argument check also requires the service type to resolve
 * to SupervisionService. GetDeployService returns one VjcDeploymentAgent for a station when at
 * least one built Vjc executable is mapped to it, and an empty list otherwise. The provider class
 * registers the extension against DeploymentBroker and creates a new instance on each GetExtension
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Callenix.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    public class VjcDeploymentBrokerExtension : IDeploymentBrokerExtension
    {
        #region IDeploymentBrokerExtension Members

        public bool IsSupported(IEngine target)
        {
            if (target is StationNode)
            {
                return true;
            }
            return false;
        }

        public bool IsSupported(IEngine target, string serviceType)
        {
            // serviceType is resolved through Data.Registry and compared with ==, so only
            // SupervisionService itself matches, not a type derived from it.
            var type = Data.Registry.GetType(serviceType);
            if (target is StationNode && type == typeof(SupervisionService))
            {
                return true;
            }

            return false;
        }

        public IList<IDeploymentService> GetDeployService(IEngine target )
        {
            var lstService = new List<IDeploymentService>();

            var workStation = target as StationNode;

            if (workStation != null)
            {
                IEnumerable<VjcExecutable> executables = JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.All<VjcExecutable>();

                // An executable qualifies when it is not NotBuilt and has a service mapping whose
                // engine has this station's entity Key and returns a non-null
                // GetServices<SupervisionService>() result. Both sides are cast to IEntity so
                // their Keys can be compared.
                List<IDeployable> eligibleExecutables = executables.Where(e => e.BuiltState != BuiltState.NotBuilt && e.ServiceMappings.Any(m => ((JaldeMex.ProcessExpert.Data.IEntity)(m.Engine)).Key == ((JaldeMex.ProcessExpert.Data.IEntity)(workStation)).Key && m.Engine.GetServices<SupervisionService>() != null)).OfType<IDeployable>().ToList();

                if (eligibleExecutables != null && eligibleExecutables.Count > 0)
                {
                    // However many executables qualify, only one agent is created, built from the
                    // station's first SupervisionService, or from null if it has none.
                    var supervisionService = target.GetServices<SupervisionService>().FirstOrDefault();
                    VjcDeploymentAgent deployVjcAgent = new VjcDeploymentAgent(supervisionService);

                    lstService.Add(deployVjcAgent);
                }
            }

            return lstService;
        }

        #endregion
    }

    /// <summary>
    /// Implementation of IServerExtensionProvider interface
    /// </summary>
    [ServerExtensionProvider("VjcDeploymentBrokerExtensionProvider", "Executable", "Vjc", typeof(DeploymentBroker))]
    public class VjcDeploymentBrokerExtensionProvider : IServerExtensionProvider
    {
        #region IServerExtensionProvider Members

        public IServerExtension GetExtension()
        {
            return new VjcDeploymentBrokerExtension();
        }
        #endregion
    }
}
