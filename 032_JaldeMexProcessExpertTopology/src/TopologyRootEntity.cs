/*
 * Abstract node entity that adds an Area string and a References collection of Equipment to
 * NodeEntity. Equipments is flushed after the base queue, merged on reload and cleared before the
 * base delete, so it must be non-null whenever those run. Area raises a change event only when its
 * string value changes.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "TopologyRootEntity", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class TopologyRootEntity : NodeEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable {
		private string _area;
		private JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Topology.Equipment> _equipments;
		
		[System.Runtime.Serialization.DataMember(Name = "Area")]
		public string Area {
			get {
				return this._area;
			}
			internal set {
				if (this._area != value) {
					this._area = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Area"));
				}
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "Equipments")]
		public JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Topology.Equipment> Equipments {
			get {
				return this._equipments;
			}
			internal set {
				// Checked by reference: a new collection with identical items still raises
				// Equipments, while the same instance never does.
				if (!object.ReferenceEquals(this._equipments, value)) {
					this._equipments = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Equipments"));
				}
			}
		}
		
		public override void FlushEventsQueue() {
			base.FlushEventsQueue();
			this.Equipments.FlushEventsQueue();
		}
		
		public override void Reload(System.Object newValue) {
			base.Reload(newValue);
			JaldeMex.ProcessExpert.Topology.TopologyRootEntity typedNewValue = newValue as JaldeMex.ProcessExpert.Topology.TopologyRootEntity;
			if (typedNewValue != null) {
				// The existing collection instance is kept and handed the incoming references
				// through ApplyChanges, so the Equipments setter and its event are bypassed.
				this.Equipments.ApplyChanges(typedNewValue.Equipments);
				this.Area = typedNewValue.Area;
			}
		}
		
		public override void OnDelete() {
			this.Equipments.ClearReferences();
			base.OnDelete();
		}
		
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
