using System;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using ProtectionLevel = System.Net.Security.ProtectionLevel;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
	/// <summary>
	/// Callback contract of ToolConnectorService; the host calls these on a registered tool
	/// connector.
	/// </summary>
	public interface IToolConnector
	{
		/// <summary>
		/// Performs the specified command.
		/// </summary>
		[OperationContract(IsOneWay=true)]
		void Execute(ToolCommandBase cmd);

		/// <summary>
		/// Release this service instance
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void Release();

		/// <summary>
		/// Returns current DisplayInfo informations.
		/// </summary>
		[OperationContract]
		DisplayInfo DisplayInfo();

		/// <summary>
		/// Resizes the display area to requestedSize if possible.
		/// </summary>
		[OperationContract]
		DisplayInfo ResizeDisplayArea(int requestedWidth, int requestedHeight);

		/// <summary>
		/// Gets the unique identifier of this service instance
		/// </summary>
		/// <returns>Machine name of Tool Connector</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Wcf requires")]
		[OperationContract]
		string GetIdentity();

		#region Called by Host

		/// <summary>
		/// One-way, so a busy or hung connector does not block the host.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void AskToSendAlive();

		[OperationContract(IsOneWay = true)]
		void CheckParticipantProcessMemoryAndRestart();

		/// <summary>
		/// The handle is valid only within the machine that owns the window.
		/// </summary>
		[OperationContract]
		IntPtr GetParticipantWindowHandle();

		#endregion

		/// <summary>
		/// This method is called by the VM agent
		/// </summary>
		[OperationContract]
		string CanExecute(bool checkallSessions = false);

		/// <summary>
		/// This method is called by the VM agent
		/// </summary>
		[OperationContract]
		void PrepareAfterCanExecute();

		/// <summary>
		/// This method is called by the VM agent
		/// </summary>
		[OperationContract]
		bool PreparationCheckRequired();

		/// <summary>
		/// Terminates the participant process..
		/// </summary>
		[OperationContract]
		bool StopConnector();
		
		/// <summary>
		/// Returns the current stage of connector's prepare process. To be called after CanExecute & PrepareAfterCanExecute methods
		/// </summary>
		[OperationContract]
		string GetPrepStageStatus();

		/// <summary>
		/// Returns the current status of connector's prepare process. To be called after CanExecute & PrepareAfterCanExecute methods
		/// </summary>
		[OperationContract]
		int IsPrepared();

		/// <summary>
		/// Returns the participant process ID.
		/// </summary>
		[OperationContract]
		int ParticipantProcessId();
	}
}
