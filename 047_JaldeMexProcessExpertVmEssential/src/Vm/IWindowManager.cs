/*
 * Manages the windows of one tracked tool. It is given the tracked windows and process, answers
 * resize requests with the resulting DisplayInfo, and routes hook messages to secondary or tracked
 * handling. Secondary windows are surfaced through two events.
 */
using ManagedWinapi.Windows;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using System;

namespace JaldeMex.ProcessExpert.VmEssentials.Vm {
	using JaldeMex.ProcessExpert.VmEssentials.Info;

	/// <summary>
	/// Kind of window hook event that CanHandle and the two Handle methods receive.
	/// </summary>
	public enum HookMessage {
		Activate,
		MinMax,
		Menu,
		Hide,
		Stop
	}

	public interface IWindowManager {
		event EventHandler<SecondaryWindowEventArgs> SecondaryWindowOpened;
		event EventHandler<CheckSecondaryWindowEventArgs> CheckSecondaryWindow;

		void SetWindows(params ITrackedWindow[] trackedWindows);
		void SetProcess(int processId);
		void ClearWindows();

		void MinimumSize(int minWidth, int minHeight);
		DisplayInfo RequestNewSize(int width, int height);
		DisplayInfo DisplayInfo { get; }

		bool CanHandle(SystemWindow window, HookMessage message);
		void HandleSecondary(SystemWindow window, HookMessage message);
		bool HandleTracked(SystemWindow window, HookMessage message);

		void DisableKeyboardHotkeys();
		bool IsMockupMode { get; set; }
	}
}
