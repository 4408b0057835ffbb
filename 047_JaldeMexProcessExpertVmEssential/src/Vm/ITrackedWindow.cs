/*
 * Window that a window manager tracks, known only by a string identifier.
 */
namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	public interface ITrackedWindow {
		string Identifier { get; }
	}
}
