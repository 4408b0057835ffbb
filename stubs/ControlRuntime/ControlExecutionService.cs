// Stand-in for the controller system's execution service and its broker extension (the server side
// of the controller tool, which can't be had here): a station's execution service per station whose
// Ethernet address a deployment was made to; each call goes to the stand-in engine at that address.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.VmEssentials.Info;

namespace ControlRuntime
{
    [DataContract(Namespace = "ControlRuntime")]
    public class ControlExecutionService : IExecutionService
    {
        [DataMember]
        public List<DeploymentInfo> DeploymentInfo { get; set; }

        [DataMember]
        public IDeploymentExecutionService StandbyServiceHandler { get; set; }

        [DataMember]
        public ServiceHandler MappedServiceHandler { get; set; }

        private Engine Deployed => Engine.At(DeploymentInfo?.FirstOrDefault()?.HardwareAddress);

        public EngineInformation GetEngineInfo(string hardwareAddress, bool isNotificationRequired)
        {
            return new EngineInformation { ConnectionIpAddress = hardwareAddress, PrimaryEngineStatus = Engine.At(hardwareAddress).Running ? EngineStatus.Start : EngineStatus.Stop };
        }

        public bool CompareAndUpdateApxFile(string hardwareAddress, string engineOperation)
        {
            Engine.At(hardwareAddress).Sent.Add(engineOperation);
            return true;
        }

        public void StartEngine(string connectionIpAddress)
        {
            Engine.At(connectionIpAddress).Running = true;
        }

        public void StopEngine(string connectionIpAddress)
        {
            Engine.At(connectionIpAddress).Running = false;
        }

        public DisplayInfoMessage RefineOnline(DeploymentInfo deploymentInfo, string ipAddress)
        {
            Engine.At(ipAddress).Sent.Add("RefineOnline");
            return new DisplayInfoMessage { Identity = ipAddress };
        }

        public Result BuildAndDeployChanges(DeploymentInfo deploymentInfo, EngineInformation engineInformation)
        {
            Engine.At(engineInformation.ConnectionIpAddress).Sent.Add("BuildAndDeployChanges");
            return new Result { IsSuccess = true };
        }

        public Result ImportFbdSections(DeploymentInfo deploymentInfo, IList<string> containers)
        {
            Engine.At(deploymentInfo.HardwareAddress).ImportedSections.AddRange(containers ?? new string[0]);
            return new Result { IsSuccess = true };
        }

        public void CloseRefineOnlineEditor(DeploymentInfo deploymentInfo, bool exportProject)
        {
            Engine.At(deploymentInfo.HardwareAddress).Sent.Add("CloseRefineOnlineEditor");
        }

        public Result CheckProjectIsModified()
        {
            return new Result { IsSuccess = true };
        }

        public void Synchronize(string connectionIpAddress)
        {
            Engine.At(connectionIpAddress).Sent.Add("Synchronize");
        }

        public IList<JaldeMex.ProcessExpert.Core.FolderChildren> FetchDeployedProjectFolderContainerInfo()
        {
            return new List<JaldeMex.ProcessExpert.Core.FolderChildren>();
        }

        public void NavigateToSectionEditor(string sectionName, string sectionType)
        {
            Deployed.OpenedSections.Add(sectionName);
        }

        public void RestoreData(IDeployable deployable, string ipAddress, BackupEngineDataInfo backupDataInfo)
        {
            Engine.At(ipAddress).Sent.Add("RestoreData");
        }

        public void BackupData(IDeployable deployable, string ipAddress, BackupEngineDataInfo backupDataInfo)
        {
            Engine.At(ipAddress).Sent.Add("BackupData");
        }

        public BackupEngineDataInfo FindAdditionalEngineInfoForBackupData(IDeployable deployable)
        {
            return null;
        }
    }

    public class ControlExecutionBrokerExtension : IExecutionBrokerExtension
    {
        public bool IsSupported(IEngine target)
        {
            return target is StationNode;
        }

        public IList<IExecutionService> GetExecutionService(IEngine target)
        {
            var addresses = ((StationNode)target).EthernetSockets.Select(socket => socket.Address).ToList();
            var deployed = SvcExecutionContext.Current.DataProvider.All<DeploymentInfo>().Where(info => addresses.Contains(info.HardwareAddress)).ToList();
            return deployed.Count == 0 ? new List<IExecutionService>() : new List<IExecutionService> { new ControlExecutionService { DeploymentInfo = deployed } };
        }
    }

    [ServerExtensionProvider("ControlExecutionBrokerExtensionProvider", "Execution", "ControlRuntime", typeof(DeploymentBroker))]
    public class ControlExecutionBrokerExtensionProvider : IServerExtensionProvider
    {
        public IServerExtension GetExtension()
        {
            return new ControlExecutionBrokerExtension();
        }
    }
}
