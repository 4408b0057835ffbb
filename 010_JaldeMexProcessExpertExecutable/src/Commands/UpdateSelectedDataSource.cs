/*
 * Changes the target's selected data server when the new name differs, ignoring case. A Built
 * executable whose data server changed is marked OutOfDate. Success is returned either way.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class UpdateSelectedDataSource : StaticTargetCommand
	{
		[DataMember]
		public string DataSource { get; set; }

		public override Result Execute()
		{
			// Stays false when the target has no IDeployableWithCompile, or when the name matches.
			bool changeDone = false;

			IDeployableWithCompile deployable = this.Target as IDeployableWithCompile;
			if (deployable != null)
			{
				// Comparison ignores case. For example, "Server1" against "SERVER1" counts as no
				// change, so no flags are touched.
				if (!string.Equals(deployable.SelectedDataServer, this.DataSource, StringComparison.OrdinalIgnoreCase))
				{
					deployable.SelectedDataServer = this.DataSource;
					// The change flag is only ever set to true here, never cleared.
					deployable.IsDataServerChanged = true;
					changeDone = true;
				}
			}

			if (changeDone)
			{
				Executable currentSelectedExecutable = this.Target as Executable;
				// Only the Built state moves to OutOfDate. An executable in any other state keeps
				// that state after the change.
				if (currentSelectedExecutable != null && currentSelectedExecutable.BuiltState == BuiltState.Built)
				{
					currentSelectedExecutable.SetBuiltState(BuiltState.OutOfDate);
				}
			}

			return new Result()
			{
				IsSuccess = true,
			};
		}

		public override bool CanExecute()
		{
			return true;
		}

		public override void Initialize()
		{
		}
	}
}
