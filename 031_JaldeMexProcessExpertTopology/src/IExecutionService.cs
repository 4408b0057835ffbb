using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.ExecutableBaseContract;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// IExecutionService Interface.
    /// </summary>
    [DataInterface]
    public interface IExecutionService : IDeploymentExecutionService
    {
        /// <summary>
        /// Starts the engine.
        /// </summary>
        /// <param name="connectionIpAddress"> Ip address of the engine.</param>
        void StartEngine(string connectionIpAddress);

        /// <summary>
        /// Stops the engine.
        /// </summary>
        /// <param name="connectionIpAddress"> Ip address of the engine.</param>
        void StopEngine(string connectionIpAddress);

        /// <summary>
        /// To refine online the engine
        /// </summary>
        /// <param name="deploymentInfo">The info that holds a clue  on what is being deployed and how</param>
        /// <param name="ipAddress">Engine ip address.</param>
        /// <returns>Display Info Message.</returns>
        DisplayInfoMessage RefineOnline(DeploymentInfo deploymentInfo, string ipAddress);

        /// <summary>
        /// To Build the solution and deploy the changes.
        /// </summary>
        /// <param name="deploymentInfo">The info that holds a clue on what is being deployed and how</param>        
        /// <param name="engineInformation">Engine information.</param>
        /// <returns>Result of the operation.</returns>
        FoundationEssentials.DataContracts.Result BuildAndDeployChanges(DeploymentInfo deploymentInfo, EngineInformation engineInformation);

        /// <summary>
        /// To read the Configuration file modifications for a give set of sections
        /// </summary>
        /// <param name="deploymentInfo">The information containing the containers list </param>
        /// <param name="containers">List of Section Names </param>
        /// <returns>Result of the operation</returns>
        FoundationEssentials.DataContracts.Result ImportFbdSections(DeploymentInfo deploymentInfo, IList <string> containers);

        /// <summary>
        /// To Close the connection to dragon
        /// </summary>
        /// <param name="deploymentInfo">The info that holds a clue on what is being deployed and how</param>
        /// <param name="exportProject">Indicates whether we have to export the project or not</param>
        void CloseRefineOnlineEditor(DeploymentInfo deploymentInfo, bool exportProject);

        /// <summary>
        /// To Check whether control project is modified or not   
        /// </summary>
        /// <returns>Result of the operation whether the project is modified or not</returns>
        FoundationEssentials.DataContracts.Result CheckProjectIsModified();

        /// <summary>
        /// To Synchronize standby and primary engines.
        /// </summary>
        /// <param name="connectionIpAddress">The IpAdrress Of The Engine To Connect</param>
        void Synchronize(string connectionIpAddress);

        /// <summary>
        /// To Fetch the Folder information on the Control Project deployed in to the Executable
        /// </summary>
        /// <returns>Returns the status of the operation</returns>
        IList<Core.FolderChildren> FetchDeployedProjectFolderContainerInfo();

        /// <summary>
        /// To navigate to the specified section in the Logic Workbench
        /// </summary>
        /// <param name="sectionName">Section file name</param>
        /// <param name="sectionType">Section type</param>
        void NavigateToSectionEditor(string sectionName, string sectionType);

        /// <summary>
        /// To restore the backed up data to the engine.
        /// </summary>
        /// <param name="deployable">The deployable.</param>
        /// <param name="ipAddress">Engine ip address.</param>
        /// <param name="backupDataInfo">Backup data information.</param>
        void RestoreData(IDeployable deployable, string ipAddress, BackupEngineDataInfo backupDataInfo);

        /// <summary>
        /// To back up the data of the engine.
        /// </summary>
        /// <param name="deployable">The deployable.</param>
        /// <param name="ipAddress">Engine ip address.</param>
        /// <param name="backupDataInfo">Backup data information.</param>
        void BackupData(IDeployable deployable, string ipAddress, BackupEngineDataInfo backupDataInfo);

        /// <summary>
        /// To find the additional engine information needed for the data backup.
        /// </summary>
        /// <param name="deployable">The deployable.</param>
        /// <returns>Backup data information.</returns>
        BackupEngineDataInfo FindAdditionalEngineInfoForBackupData(IDeployable deployable);
    }
}
