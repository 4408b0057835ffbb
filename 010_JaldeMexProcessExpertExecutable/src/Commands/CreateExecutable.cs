/*
 * The creation command for Executable, relying on CreateBase for its behaviour.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class CreateExecutable : CreateBase<Executable>
	{
		public override void Initialize()
		{
			this.DisplayName = "Create Executable";
		}
	}
}
