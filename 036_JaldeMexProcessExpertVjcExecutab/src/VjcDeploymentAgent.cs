namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Callenix.Topology;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Transient;

    /// <summary>
    /// Deploys a supervision executable to the station of a supervision service, through the
    /// service's deployment agent (part 046).
    /// </summary>
    public class VjcDeploymentAgent : CallenixDeploymentAgent
    {
        private readonly SupervisionService supervisionService;

        private List<DeployableFileInfoHolder> selectedFiles = new List<DeployableFileInfoHolder>();

        public VjcDeploymentAgent(SupervisionService supervisionService)
        {
            this.supervisionService = supervisionService;
            this.SupervisionService = supervisionService;
            this.WarningList = new List<string>();
        }

        /// <summary>
        /// Gets the warnings of the deployments started.
        /// </summary>
        public List<string> WarningList { get; private set; }

        /// <summary>
        /// Keeps the files of the executable the deployment sends.
        /// </summary>
        public void UpdateFileSelectionInformation(VjcExecutable executable, List<DeployableFileInfoHolder> files)
        {
            this.selectedFiles = files;
        }

        public List<DeployableFileInfoHolder> GetSelectedFiles()
        {
            return this.selectedFiles;
        }

        /// <summary>
        /// Deploys the executable to the station at the address.
        /// </summary>
        public void StartDeploy(VjcExecutable executable, string ipAddress, bool singleServiceMapping, List<DeployableFileInfoHolder> files)
        {
            new CallenixDeploymentAgent { SupervisionService = this.supervisionService }.Deploy(executable, new DeploymentInformationHolder(ipAddress, false, executable.Identifier));
        }

        /// <summary>
        /// Sends the executable's changes to the station at the address.
        /// </summary>
        public void StartDeployChanges(VjcExecutable executable, string ipAddress, bool singleServiceMapping, List<DeployableFileInfoHolder> files)
        {
            new CallenixDeploymentAgent { SupervisionService = this.supervisionService }.DeployChanges(executable, null, new EngineInformation { ConnectionIpAddress = ipAddress });
        }
    }
}
