/*
 * Contract with one operation that maps an address string to an adapted one.
 */
namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	public interface IServices {
		string AdaptIpAddress(string address);
	}
}
