using System;
using System.Collections.Generic;
using System.Windows.Media;
using JaldeMex.ProcessExpert.BaseLib.Data;
using JaldeMex.ProcessExpert.BaseLib.Meta;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.TypeFiltering;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
	/// <summary>
	/// The extension point for different engine type to handle different view model type
	/// </summary>
	public interface IDeployableSelector : IClientExtension
	{
		/// <summary>
		/// Retrieve the UserCommand for the IDeployable CommunicationDevice(or others) 
		/// </summary>
		/// <param name="engine">
		/// The engine who own the deploy or re-deploy commands, noticed that the commands also can -
		/// be invoked by child CommunicationDevice 
		/// </param>
		/// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
		/// <param name="parentViewModel">the parent view of the executed isolated command</param>
		/// <param name="deployOperationName">
		/// the command name may be the engine's IDeployable or child IDeployable's GetDeployOperation() or
		/// GetRedeployOperation()
		/// </param>
		/// <param name="deployables">The deployables that can be deployed</param>
		/// <returns>The deployable instance which will be deployed</returns>
		IDeployable GetDeployable(IEngine engine, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel, string deployOperationName, IEnumerable<Guid> deployables = null);

	    /// <summary>
	    /// Is engine operation supported for the device
	    /// </summary>
	    /// <param name="service"></param>
	    /// <param name="engineOperation"></param>
	    /// <returns>True if engine operation is supported else false</returns>
	    bool IsSupported(IDeploymentService service, EngineOperation engineOperation);

        /// <summary>
        /// To determine the ExecutionService Operation is supported for the device
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        bool IsSupported(IExecutionService service);

        /// <summary>
        /// To determine the ServiceHandler Operation is supported for the device
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        bool IsSupported(ServiceHandler service);

		/// <summary>
		/// Used to Update Control Project
		/// </summary>
		/// <param name="deploymentContext">the deployment context for deploy changes and update control project</param>
		/// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
		/// <param name="parentViewModel">the parent view of the executed isolated command</param>
		void DeployChanges(DeploymentContext deploymentContext, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel);

        /// <summary>
        /// Update Control project
        /// </summary>
        /// <param name="executionContext">the execution context which seld-define</param>
        /// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
        /// <param name="parentViewModel">the parent view of the executed isolated command</param>
        void UpdateControlProject(ExecutionContext executionContext, ViewFrameSession frameSession, IExplorerTreeItemViewModel parentViewModel);

		/// <summary>
		/// Perform Device Deploy
		/// </summary>
		/// <param name="deploymentContext">the deployment context for deploy changes and update control project</param>
		/// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
		/// <param name="parentViewModel">the parent view of the executed isolated command</param>
		void PerformDeploy(DeploymentContext deploymentContext, ViewFrameSession frameSession, EngineViewModel parentViewModel);

		/// <summary>
		/// Perform backup data
		/// </summary>
		/// <param name="context">the execution context which seld-define</param>
        /// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
        /// <param name="parentViewModel">the parent view of the executed isolated command</param>
        /// <param name="innerCommand">the user command will be Executed</param>
		void PerformBackupData(ExecutionContext context, ViewFrameSession frameSession, EngineViewModel parentViewModel, BackupEngineData innerCommand);

        /// <summary>
        /// Perform restore data
        /// </summary>
        /// <param name="context">the execution context which seld-define</param>
        /// <param name="frameSession">the parent Engine/DeviceIO View frameSession</param>
        /// <param name="parentViewModel">the parent view of the executed isolated command</param>
        /// <param name="innerCommand">the user command will be Executed</param>
        void PerformRestoreData(ExecutionContext context, ViewFrameSession frameSession, EngineViewModel parentViewModel, RestoreEngineData innerCommand);

		/// <summary>
		/// To retrieve section icon of deployment service
		/// </summary>
        /// <param name="iconBrushKey">the IconBrushKey, It is used to define the background image of the icon</param>
		/// <returns>Geometry resource of the section icon</returns>
		Geometry GetSectionIcon(out string iconBrushKey);

		/// <summary>
		/// To retrieve name of the participant.
		/// </summary>
		/// <returns>Name of the participant</returns>
		string RetrieveParticipantName();

        /// <summary>
        /// To retrieve name of the participant Qualified.
        /// </summary>
        /// <returns>Name of the participant</returns>
        string RetrieveParticipantSpecificName();

        /// <summary>
        /// Determines whether the engine [is engine deployed] and isolated deployed.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <returns></returns>
        bool IsEngineDeployed(ISecuredServiceHandler service);

        /// <summary>
        /// Retrieves the service handler port.
        /// </summary>
        /// <param name="serviceHandler">The service handler.</param>
        /// <returns></returns>
        string GetServiceHandlerPort(ServiceHandler serviceHandler);
	}

    /// <summary>
    /// Indicate the operations of Engine
    /// </summary>
    public enum EngineOperation
    {
        /// <summary>
        /// Deploy the engine
        /// </summary>
        Deploy,

        /// <summary>
        /// ReDeploy the engine
        /// </summary>
        ReDeploy,

        /// <summary>
        /// Start the engine
        /// </summary>
        Start,

        /// <summary>
        /// Stop the engine
        /// </summary>
        Stop,

        /// <summary>
        /// RefineOnline engine
        /// </summary>
        RefineOnline,

        /// <summary>
        /// deploy changes on engine
        /// </summary>
        DeployChanges,

        /// <summary>
        /// update control project of engine
        /// </summary>
        UpdateControlProject,

        /// <summary>
        /// Synchronize the engine time to system
        /// </summary>
        Synchronization,

        /// <summary>
        /// back up the engin data to file
        /// </summary>
        BackupData,

        /// <summary>
        /// restore the engine from archive look for restore folder
        /// </summary>
        RestoreData,

        /// <summary>
        /// Verify the engine password
        /// </summary>
        VerifyPassword,

        /// <summary>
        /// change the engine password
        /// </summary>
        ManagePassword,

        /// <summary>
        /// reset engine password
        /// </summary>
        ForgotPassword,

        /// <summary>
        /// clear engine password
        /// </summary>
        ClearPassword,

        /// <summary>
        /// deploy changes only
        /// </summary>
        DeployChangesOnly,

        /// <summary>
        /// no operation
        /// </summary>
        None,

        /// <summary>
        /// clearing the engine password
        /// </summary>
        ClearingPassword,

        /// <summary>
        /// setting the engine password
        /// </summary>
        SettingPassword,

        /// <summary>
        /// clear the simulator safety password
        /// </summary>
        SimulatorClearSafetyPassword,

        /// <summary>
        /// change the simulator safety password
        /// </summary>
        SimulatorChangeSafetyPassword
    }
}
