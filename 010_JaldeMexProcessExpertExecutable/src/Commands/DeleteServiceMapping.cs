/*
 * Removes one service mapping from the target executable and reports success. It is always
 * executable and has no display name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class DeleteServiceMapping : StaticTargetCommand
	{
		[DataMember]
		public PeService Service { get; set; }

	  /// <summary>
	  /// Passes Service as is, including null, to Executable.DeleteServiceMapping.
	  /// </summary>
	  public override Result Execute()
		{
			((Executable)Target).DeleteServiceMapping(Service);
			return new Result() { IsSuccess = true };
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
