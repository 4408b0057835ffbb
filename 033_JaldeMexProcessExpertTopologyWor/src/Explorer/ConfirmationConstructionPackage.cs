/*
 * Groups ten settable values, among them deployment info, a standby deployment info, a frame
 * session, an engine and its operation, the current target, an execution service, a context, a
 * participant name and a port string, so they can be passed as one object. It has no logic, so
 * nothing checks or links them, and any value the caller does not set stays null.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Topology.UIContracts.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class ConfirmationConstructionPackage
    {
        public DeploymentInfo DeploymentInfo
        {
            get;
            set;
        }

        public DeploymentInfo StandbyDeploymentInfo
        {
            get;
            set;
        }

        public ViewFrameSession FrameSession
        {
            get;
            set;
        }

        public EngineOperation EngineOperation
        {
            get;
            set;
        }

        public IEngine Engine
        {
            get;
            set;
        }

        public IDeployable CurrentDeploymentTarget
        {
            get;
            set;
        }

        public IDeploymentExecutionService ServiceHandler
        {
            get;
            set;
        }

        public DeploymentExecutionContextBase Context
        {
            get;
            set;
        }

        public string ParticipantName
        {
            get;
            set;
        }
        /// <summary>
        /// The port is kept as a string, and nothing here parses or range-checks it.
        /// </summary>
        public string StationNodeServiceHandlerPort
        {
            get;
            set;
        }
    }
}
