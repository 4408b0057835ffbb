/*
 * Starts refinement of the target through IRefinable and returns that call's result. Whether it
 * can run is decided by CanRefine.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class OpenBuiltProject : StaticTargetCommand 
	{
		public override FoundationEssentials.DataContracts.Result Execute()
		{
			return ((IRefinable)Target).StartRefinement();
		}

		 public override bool CanExecute()
		{
			// The reason from CanRefine is discarded.
			string cannotReason;
			 return ((IRefinable)Target).CanRefine(out cannotReason);
		}

		public override void Initialize()
		{
			DisplayName = "Open Built Project";
		}
	}
}
