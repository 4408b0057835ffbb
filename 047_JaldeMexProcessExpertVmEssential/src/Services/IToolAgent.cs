using JaldeMex.ProcessExpert.VmEssentials.Info;
using System.Collections.Generic;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.VmEssentials.Services {

	/// <summary>
	/// Contract hosted by a tool connector inside a guest and called by its guest agent.
	/// </summary>
	[ServiceContract]
	public interface IToolAgent {
		/// <summary>
		/// One-way, so a guest that cannot answer does not block the caller.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void AskToSendAlive();

		// Must be OneWay, as client remains unavailable while rebooting
		[OperationContract(IsOneWay = true)]
		void RequestShutdown(bool reboot, VmInfo vmInfo);

		/// <summary>
		/// Request-reply, so the caller waits until the guest has handled the wake-up.
		/// </summary>
		[OperationContract]
		void AfterWakeup(string machineName, int vmIndex, VmInfo vmInfo, string serverAddress);

		[OperationContract]
		void PerformAutoTests();

		// Must be OneWay, as host remains unavailable while sleeping
		[OperationContract(IsOneWay = true)]
		void BeforeSleep();

		/// <summary>
		/// This method is called by Guest Agent to ask Rayo connector to apply license.
		/// </summary>
		/// <returns>Return false if failed.</returns>
		[OperationContract]
		string ApplyLicenses(VmInfo vmInfo);

		/// <summary>
		/// This method is called by Guest Agent to ask Rayo connector to apply user extensions.
		/// </summary>
		[OperationContract]
		void ApplyUserExtensions(int vmIndex);

		/// <summary>
		/// This method is called by Guest Agent to handle remote copy and execution of batch file.
		/// </summary>
		/// <returns>Return an empty string if no files were generated or a string representation of generated files otherwise.</returns>
		[OperationContract]
		string CopyAndExecBatch(string path, IEnumerable<string> files);

		/// <summary>
		/// This method is called by the HostAgent to make sure the TC is still active
		/// </summary>
		[OperationContract]
		bool AllToolsDisconnected();

		/// <summary>
		/// Ask the tool connector to check if it contains the good participant process identifier. Should be called after a about 1 or 2 minutes after the tool connector has started as a participant process can start more than 20s after the tool connector has Finished the Start command.  
		/// </summary>
		[OperationContract]
		bool GetIsValidToolConnector(ToolInfo toolInfo);

		/// <summary>
		/// Returns true if the process of the tool is alive.
		/// </summary>
		[OperationContract]
		bool IsParticipantProcessAlive(ToolInfo toolInfo);

		/// <summary>
		/// Start metric collection
		/// </summary>
		[OperationContract]
		void StartMetricCollection(double frequency);

		/// <summary>
		/// Stop metric collection on IpAdress
		/// </summary>
		[OperationContract]
		void StopMetricCollection(string ipAdress);

		/// <summary>
		/// Paired with RemoveProcessPrioritySetter, which ends the watch this starts.
		/// </summary>
		[OperationContract]
		void WatchProcessPriority(double frequency);

		[OperationContract]
		void RemoveProcessPrioritySetter();
	}
}
