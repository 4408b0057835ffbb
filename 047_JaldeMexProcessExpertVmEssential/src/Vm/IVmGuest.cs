/*
 * Guest-side operations of a virtual machine: applying extensions and licenses, checking its
 * certificate, preparing a reboot and mounting the shared folder. It also builds an IWindowManager
 * scoped to a machine name, VM index and tool index.
 */
using JaldeMex.ProcessExpert.VmEssentials.Info;

namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	using JaldeMex.ProcessExpert.VmEssentials.Services;

	public interface IVmGuest {
		void ApplyExtensions();
        bool CheckVmCertificate(string subjectName);
        void ApplyUserExtensions(IGuestAgentService guestAgentService, int vmIndex);
		bool IsRebootable();
		string Host();
		void BeforeReboot(VmInfo vmInfo);
		string ApplyLicenses(VmInfo vmInfo, string licenseServerIpAddress);
		bool DisableAccessibility();
		void MountSharedFolder(bool mount);

		int TimeoutRatio { get; }

		IWindowManager GetWindowManager(string machineName, VmInfo vmInfo, int vmIndex, int toolIndex);
	}
}
