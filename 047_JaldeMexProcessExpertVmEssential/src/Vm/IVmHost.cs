/*
 * Host-side control of one virtual machine, identified by VmIndex and VmInstance. It covers start
 * and stop, edit sessions that can be stopped or reverted, clones, status and diagnostics,
 * commands, display resolution and login disk generation. Waiting, reaching the guest agent and
 * getting server proxies are not fixed here: the owner supplies them through settable delegates.
 */
using JaldeMex.ProcessExpert.VmEssentials.Services;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	using JaldeMex.ProcessExpert.VmEssentials.Info;

	public interface IVmHost {

		Process Process { get; }
		bool UnderHighCpu { get; }
		int VmIndex { get; }
		int VmInstance {get;}
		string Identity { get; }
		string IdentityForLog { get; }
		bool IsStarted { get; }

		string UserExtensionsFolder { get; }
		string LoginDiskPath { get; }

		string LoginDiskHash { get; set; }

		/// <summary>
		/// Wait, GuestAgent and Services must be assigned before any member that polls or contacts
		/// the guest or server relies on them.
		/// </summary>
		Waiter Wait { get; set; }
		GuestAgentGetter GuestAgent { get; set; }
		ServicesGetter Services { get; set; }

		void Start(bool anotherInstanceAlreadyStarted, Dictionary<string, string> parametersConstraints);
		
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop", Justification = "Not targeting other languages")]
		void Stop();

		void StartEdit();
		void StopEdit();
		void RevertEdit();

		void StartClone();
		void StopClone(Dictionary<string, string> parameters);

		string VmStatus { get; }

		bool IsDisconnected();
		string Log();
		string LastFailedReason();

		string[] SupportedCommands();
		string SendCommand(string command, params object[] args);

		void SetResolution(int width, int height);
		DisplayInfo GetDisplayInfo(int subIndex);
		bool HasCloneMatching(Dictionary<string,string> parameters);

		IEnumerable<VmInfo> Clones { get; }
		bool HasCompatibleSavedStates(VmInfo vmInfo, string processorFeatures);

		/// <summary>
		/// A SecureString keeps the generated secret out of a plain managed string.
		/// </summary>
		SecureString GenerateLoginDisk(bool isForceNewPassword);
		string GetModificationInfo();

		void IncrementVBoxReadyRetry();
	}
}
