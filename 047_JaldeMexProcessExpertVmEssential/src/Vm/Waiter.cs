/*
 * Bounded wait on a VM, driven by a Func<bool> check, returning long.
 */
using System;

namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	public delegate long Waiter(int vmIndex, int maxTime, int interval, Func<bool> cyclicAction, String state);

}
