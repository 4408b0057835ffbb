/*
 * Resolves the IToolAgent proxy of a virtual machine from its index.
 */
using JaldeMex.ProcessExpert.VmEssentials.Info;
namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	using JaldeMex.ProcessExpert.VmEssentials.Services;

	public delegate IToolAgent GuestAgentGetter(int vmIndex);
}
