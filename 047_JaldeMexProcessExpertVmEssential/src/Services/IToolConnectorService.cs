/*
 * Duplex WCF contract through which a tool connector talks to the server, identifying itself by an
 * identity string on each call. The server reaches the connector back through the IToolConnector
 * callback contract. Because IToolConnector.Execute is one-way and returns nothing, command
 * results come back here as a ToolCommandResultBase through Finish.
 */
using System.ServiceModel;
using System;
using ProtectionLevel = System.Net.Security.ProtectionLevel;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
	/// <summary>
	/// Naming IToolConnector as the callback contract lets the service call connector operations
	/// over the caller's own session.
	/// </summary>
	[ServiceContract(Name = "ToolConnectorService", CallbackContract = typeof(IToolConnector))]
	[ServiceConfiguration(ValidateSession=false, DataAccessMode = DataAccessMode.None, SecurityMode = SecurityMode.Transport, ProtectionLevel = ProtectionLevel.EncryptAndSign)]
	public interface IToolConnectorService : IPingable
	{
		[OperationContract]
		void Verify(String identity);

		[OperationContract]
		void Register(String identity);

		[OperationContract]
		void Unregister(String identity);

		[OperationContract]
		void UpdateDisplayInfo(String identity, DisplayInfo newInfo);

		[OperationContract]
		void SendEvent(String identity, ToolEventBase toolEvent);

		[OperationContract]
		void Finish(String identity, ToolCommandResultBase result);

		[OperationContract]
		bool IsRegisterted(string toolType, string machineName, string identity);

		[OperationContract]
		bool IsOtherToolTypePreparing(string toolType, string machineName, string identity);
	}
}
