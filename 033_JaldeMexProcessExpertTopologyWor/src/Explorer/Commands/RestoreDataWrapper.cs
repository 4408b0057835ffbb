using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{

	/// <summary>
	/// RestoreDataWrapper - do not remove the Explorer.Commands namespace above as behavior depends on this name
	/// </summary>
	public abstract class RestoreDataWrapper : StaticTargetCommand, IWellKnownCommandHolder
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
			// Returns null; the inner RestoreEngineData command performs the restore.
			return null;
		}

		#endregion

		#region ICConsoleCommand overrides

		public override void Initialize()
		{
			// Target must be an IViewModel here, since its Model is handed to the inner command.
			InnerCommand = new RestoreEngineData() { Target = ((IViewModel)Target).Model };
		}

		#endregion
	}
}
