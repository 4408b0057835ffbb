/*
 * Abstract, serializable transient context that pairs an IDeployable with an IEngine. Both are
 * interface-typed properties with plain setters and no validation, and both are null until set.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient {
	[System.Runtime.Serialization.DataContract(Name = "DeploymentExecutionContextBase", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public  abstract   partial class DeploymentExecutionContextBase {
		private JaldeMex.ProcessExpert.Topology.IDeployable _deployable;
		private JaldeMex.ProcessExpert.Topology.IEngine _engine;
		
		[System.Runtime.Serialization.DataMember(Name = "Deployable")]
		public JaldeMex.ProcessExpert.Topology.IDeployable Deployable {
			get {
				return this._deployable;
			}
			set {
				this._deployable = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "Engine")]
		public JaldeMex.ProcessExpert.Topology.IEngine Engine {
			get {
				return this._engine;
			}
			set {
				this._engine = value;
			}
		}
	}
}
