/*
 * Hands back the host agent service and a file transfer client through out parameters.
 */
namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	using ProcessExpert.ServiceCommunication;
	using JaldeMex.ProcessExpert.VmEssentials.Services;

	public delegate void ServicesGetter(out IHostAgentService hostAgentService, out IFileTransferClient fileTransferClient);
}
