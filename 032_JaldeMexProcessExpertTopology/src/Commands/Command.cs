/*
 * Abstract user command that carries one Aggregate entity as a serialized data member. Derived
 * commands must override Execute and CanExecute, because the base versions throw
 * NotImplementedException; Initialize does nothing.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands {
	[System.Runtime.Serialization.DataContract(Name = "Command", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
	public  abstract   class Command : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand {
		/// <summary>
		/// Aggregate is stored and read as given, with no checks or change event.
		/// </summary>
		private JaldeMex.ProcessExpert.Data.Entity _aggregate;
		
		[System.Runtime.Serialization.DataMember(Name = "Aggregate")]
		public JaldeMex.ProcessExpert.Data.Entity Aggregate {
			get {
				return this._aggregate;
			}
			set {
				this._aggregate = value;
			}
		}
		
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
