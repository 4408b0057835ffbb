/*
 * Abstract Equipment subtype that owns a References collection of built-in communication sockets
 * and carries it through the entity life cycle. Socket events are flushed after the base events,
 * reload merges incoming sockets into the existing collection, and delete clears the socket
 * references before the base delete runs.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "Device", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class Device : Equipment, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable {
		private JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Topology.CommunicationSocket> _builtincommunicationsockets;
		
		[System.Runtime.Serialization.DataMember(Name = "BuiltInCommunicationSockets")]
		public JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Topology.CommunicationSocket> BuiltInCommunicationSockets {
			get {
				return this._builtincommunicationsockets;
			}
			internal set {
				// Compared by reference: assigning the same collection instance raises no event,
				// even if its contents differ.
				if (!object.ReferenceEquals(this._builtincommunicationsockets, value)) {
					this._builtincommunicationsockets = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuiltInCommunicationSockets"));
				}
			}
		}
		
		/// <summary>
		/// BuiltInCommunicationSockets must be non-null here, and in Reload and OnDelete, since
		/// each dereferences it.
		/// </summary>
		public override void FlushEventsQueue() {
			base.FlushEventsQueue();
			this.BuiltInCommunicationSockets.FlushEventsQueue();
		}
		
		public override void Reload(System.Object newValue) {
			base.Reload(newValue);
			JaldeMex.ProcessExpert.Topology.Device typedNewValue = newValue as JaldeMex.ProcessExpert.Topology.Device;
			if (typedNewValue != null) {
				this.BuiltInCommunicationSockets.ApplyChanges(typedNewValue.BuiltInCommunicationSockets);
			}
		}
		
		public override void OnDelete() {
			this.BuiltInCommunicationSockets.ClearReferences();
			base.OnDelete();
		}
		
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
