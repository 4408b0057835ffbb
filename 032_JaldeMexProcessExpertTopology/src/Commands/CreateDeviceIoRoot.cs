/*
 * Abstract static-target command with no state; Execute and CanExecute throw
 * NotImplementedException, so a concrete subclass must override both, and Initialize is a no-op.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands {
	[System.Runtime.Serialization.DataContract(Name = "CreateDeviceIoRoot", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
	public  abstract   class CreateDeviceIoRoot : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommand {
		public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute() {
			throw new System.NotImplementedException("Not implemented");
		}
		
		public override bool CanExecute() {
			throw new System.NotImplementedException("Not implemented");
		}
		
		public override void Initialize() {
		}
	}
}
