using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using GraphicsBuilder;
using Microsoft.Win32;
using System.Security.Permissions;
using JaldeMex.ProcessExpert.FoundationUtils;

#pragma warning disable 649 // Field is never assigned to, and will always have its default value - for interop.

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
	/// <summary>
	/// Use this class to get direct access to the Graph Builder 111 API. 
	/// </summary>
	/// <example>
	/// <code language="cs">
	/// // Use iteration with Callback to avoid COMExceptions.
	/// var generator = GraphicsAutomation.Gb.IterateWrapper(
	///     gb =>
	///         {
	///             var gbProfile = gb.GetGbProfile(string.Empty);
	///             return;
	///         });
	/// </code>
	/// </example>
	internal static class GraphicsAutomation
	{
		private const Int32 ExitTimeout = 2000;
		/// <summary>
		/// Guards graphicsProcess across the getter, the Exited handler and shutdown, so the Exited
		/// subscription is attached once and detached once per process.
		/// </summary>
		private static readonly Object RestartSync = new Object();
		private static IGraphicsBuilder2 gb;
		private static Process graphicsProcess;

		internal static event EventHandler GraphicsAutomationExited;

		/// <summary>
		/// The Graphics Builder 111 instance from the Citect Graphics Automation API.
		/// </summary>
		public static IGraphicsBuilder2 Gb
		{
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            get
			{
				Boolean v;
				try
				{
					// The instance is created lazily and reused; ShutdownEnvironment sets it back
					// to null so the next access builds a new one.
					if (gb == null)
					{
						gb = (IGraphicsBuilder2)new GraphicsBuilder.GraphicsBuilder();
					}
					// Reading Visible is a cheap round trip that fails if the automation server
					// behind a cached instance has gone away, which sends control to the retry
					// path.
					var gbTime = Stopwatch.GetTimestamp();
					v = gb.Visible;
					StopwatchLogger.LogTime(gbTime, "Call:System.Boolean GraphicsBuilder.IGraphicsBuilder2::get_Visible()");
				}
				catch (Exception)
				{
					// The first retry replaces the cached instance after a 5 second pause; a
					// second failure falls through to a final 20 second attempt, so a failing
					// getter can block for about 25 seconds.
					try
					{
						// Wait 5 seconds to open again and restart is successful.
						Thread.Sleep(5000);
						gb = (IGraphicsBuilder2)new GraphicsBuilder.GraphicsBuilder();
						var gbTime = Stopwatch.GetTimestamp();
						v = gb.Visible;
						StopwatchLogger.LogTime(gbTime, "Call:System.Boolean GraphicsBuilder.IGraphicsBuilder2::get_Visible()");
					}
					catch (Exception ex1)
					{
						try
						{
							// Wait 20 seconds to open again and Graphic Automation is installed.
							Thread.Sleep(20000);
							gb = (IGraphicsBuilder2)new GraphicsBuilder.GraphicsBuilder();
							var gbTime = Stopwatch.GetTimestamp();
							v = gb.Visible;
							StopwatchLogger.LogTime(gbTime, "Call:System.Boolean GraphicsBuilder.IGraphicsBuilder2::get_Visible()");
						}
						catch (COMException comEx)
						{
							// A COM failure on the last attempt is reported as a missing
							// installation; any other failure is wrapped as a general creation
							// error, both carrying the second attempt's message.
							throw new InvalidComObjectException("Could not access Graphics automation interface. Most likely not installed. " + ex1.Message, comEx);
						}
						catch (Exception ex2)
						{
							throw new Exception("Could not create Graphics automation interface. " + ex1.Message, ex2);
						}
					}
				}
				lock (RestartSync)
				{
					if (graphicsProcess == null)
					{
						ConsoleManager.WriteToConsole("Attached process", Loggers.Infrastructure);

						// First throws if no CtDraw32 runs in this session, even though the COM
						// instance was just obtained, so the getter fails after creating it.
						graphicsProcess = Process.GetProcessesByName("CtDraw32").First(p => p.SessionId == Process.GetCurrentProcess().SessionId);
						graphicsProcess.EnableRaisingEvents = true;
						// Removing before adding keeps exactly one subscription on the process.
						graphicsProcess.Exited -= OnGbProcessExited;
						graphicsProcess.Exited += OnGbProcessExited;
					}
				}

				return gb;
			}
		}
		
		/// <summary>
		/// Runs on a thread-pool thread when the attached CtDraw32 exits. A null process means
		/// ShutdownEnvironment already detached it, so the exit is expected and no event is raised.
		/// </summary>
		private static void OnGbProcessExited(Object sender, EventArgs e)
		{
			lock (RestartSync)
			{
				if (graphicsProcess == null)
				{
					ConsoleManager.WriteToConsole("Regular exit already called.", Loggers.Infrastructure);
					return;
				}
				ConsoleManager.WriteToConsole("Abnormal Exit.", Loggers.Infrastructure);

				// The event should be fired only once per process.
				graphicsProcess.Exited -= OnGbProcessExited;
				graphicsProcess = null;
			}

			// The handler is copied to a local so an unsubscribe between the null check and the
			// call cannot cause a null invocation. The event is raised outside the lock so
			// subscribers that touch Gb cannot deadlock on RestartSync.
			EventHandler eventHandler = GraphicsAutomationExited;
			if (eventHandler != null)
			{
				eventHandler(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This methos is to be used to pass a callback method that access all the methods of the GraphicsBuilder API. It handles all COM exceptions and returns a boolean value if the Callback was iterated successfully.
		/// </summary>
		/// <param name="gba">The GraphicsBuilder Interface.</param>
		/// <param name="iterateFunction">The method to be iterated to access GraphicsBuilder API.</param>
		/// <returns>Returns true if the callback is successfully executed. COM Exceptions return false.</returns>
		[DebuggerStepThrough]
		public static Boolean IterateWrapper(this IGraphicsBuilder2 gba, IterateFunction iterateFunction)
		{
			try
			{
				iterateFunction(gba);
				return true;
			}
			catch (COMException)
			{
				return false;
			}
		}

		/// <summary>
		/// Completes all graphic automation calls and shuts down all supporting processes.
		/// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public static void ShutdownEnvironment()
		{
			// Detaching before the processes are closed stops the kills below from being reported
			// as an abnormal exit.
			lock (RestartSync)
			{
				if (graphicsProcess != null)
				{
					ConsoleManager.WriteToConsole("Normal close", Loggers.Infrastructure);

					// The event should be fired only once per process.
					graphicsProcess.Exited -= OnGbProcessExited;
					graphicsProcess = null;
				}
				else
				{
					ConsoleManager.WriteToConsole("Graphics not used", Loggers.Infrastructure);
				}
			}
			var currentSessionId = Process.GetCurrentProcess().SessionId;

			var ctcmpProcess = Process.GetProcessesByName("CtCmp32").FirstOrDefault(p => p.SessionId == currentSessionId);
			var ideProcess = Process.GetProcessesByName("CitectIDE").FirstOrDefault(p => p.SessionId == currentSessionId);
			var editProcess = Process.GetProcessesByName("CtEdit32").FirstOrDefault(p => p.SessionId == currentSessionId);
			var drawProcess = Process.GetProcessesByName("CtDraw32").FirstOrDefault(p => p.SessionId == currentSessionId);

			// Only processes in the current session are touched, so other users' sessions on the
			// same machine keep running.
			if (ctcmpProcess != null)
			{
				// Kill CtCmp32 as it doesn't handle WM_SYS_CLOSE
				ctcmpProcess.Kill();
			}
			if (ideProcess != null)
			{
				// CloseMainWindow only requests the close; EnsureClose below waits up to
				// ExitTimeout and then kills the IDE.
				ideProcess.CloseMainWindow();
			}
			// Dropping the cached instance forces the next Gb access to create a fresh one.
			gb = null;
			ideProcess.EnsureClose();
			drawProcess.EnsureClose();
			editProcess.EnsureClose();
		}

		/// <summary>
		/// A null process is ignored. Otherwise it waits up to 2000 ms, then force kills.
		/// </summary>
		private static void EnsureClose(this Process process)
		{
			if (process == null)
				return;
			if (!process.WaitForExit(ExitTimeout))
			{
				process.Kill();
			}
		}

		private static void StartCitectForLocalUser()
		{
			var currentSessionID = Process.GetCurrentProcess().SessionId;
			var processes = Process.GetProcessesByName("CitectIDE");
			// The IDE is started only when this session has none, and the method returns only
			// after both CitectIDE and CtDraw32 appear; it polls every 2000 ms with no upper
			// limit.
			if (processes != null && !processes.Any(p => p.SessionId == currentSessionID))
			{
				var ideFile = @"C:\Program Files (x86)\AVEVA Plant SCADA\Bin\CitectIDE\CitectIDE.exe";
				var iniPath = VjcRegistry.DefaultIniPath;
				Process.Start(ideFile, "-i " + iniPath);

				while (true)
				{
					if (Process.GetProcessesByName("CitectIDE").Any(p => p.SessionId == currentSessionID) && Process.GetProcessesByName("CtDraw32").Any(p => p.SessionId == currentSessionID))
					{
						break;
					}
					Thread.Sleep(ExitTimeout);
				}
			}
		}
	}
}
