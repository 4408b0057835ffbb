/*
 * Builds the target through IBuildable and reports success. CanExecute defers to
 * IBuildable.CanBuild.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class BuildExecutable : StaticTargetCommand
	{
		/// <summary>
		/// Discards the BuildResult from Build, so success is reported whenever Build does not
		/// throw.
		/// </summary>
		public override Result Execute()
		{
			((IBuildable)Target).Build();
			return new Result()
			{
				IsSuccess = true
			};
		}

		public override bool CanExecute()
		{
			// The reason is dropped here, unlike BuildAll, which exposes it through
			// ReasonIfDisabled.
			string cannotReason;
			return ((IBuildable)Target).CanBuild(out cannotReason);
		}

		public override void Initialize()
		{
			this.DisplayName = "Build";
		}
	}
}
