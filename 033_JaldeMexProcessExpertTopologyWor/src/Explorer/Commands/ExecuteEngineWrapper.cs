using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	/// <summary>
	/// Empty marker base type for engine deployment and execution groups.
	/// </summary>
	public abstract class EngineDeploymentExecutionWrapper : CommandGroup
	{
	}

	/// <summary>
	/// ExecutionWrapper - do not remove the Explorer.Commands namespace above as behavior depends on this name
	/// </summary>
	public class ExecuteEngineWrapper : StaticTargetCommand, IWellKnownCommandHolder
	{
		#region Properties
		public UserCommand InnerCommand
		{
			get;
			set;
		}
		#endregion

		#region Base class overrides

		public override bool CanExecute()
		{
			return true;
		}

		/// <summary>
		/// The work is done by the inner command; nothing is executed here.
		/// </summary>
		/// <returns></returns>
		public override Result Execute()
		{
			// Returns null rather than a Result; the inner ExecuteEngine command does the work.
			return null;
		}

		#endregion

		#region ICConsoleCommand overrides

		public override void Initialize()
		{
			// Needs Target already set and implementing IViewModel, because its Model becomes the
			// inner command's target.
			InnerCommand = new ExecuteEngine() { Target = ((IViewModel)Target).Model };
		}

		#endregion
	}
}
