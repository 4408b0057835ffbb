/*
 * Abstract controller entity built on EthernetBaseEntity that holds five serialized status values:
 * existence, sync state, hot-standby flag, platform alignment and OPC protocol support. Three of
 * them raise a property-change event when their internal setter receives a different value;
 * PlatformAlignment and IsOpcProtocolSupported are stored silently. Reload first lets the base
 * classes refresh, then copies all five values from another ControllerBase through these setters.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "ControllerBase", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class ControllerBase : EthernetBaseEntity, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable, IEngine, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable {
		private JaldeMex.ProcessExpert.Topology.ControllerExist _controllerexist;
		private JaldeMex.ProcessExpert.Topology.ControllerSync _controllersync;
		private bool _ishotstandby;
		private JaldeMex.ProcessExpert.Topology.ControllerPlatformAlignment _platformalignment;
		private System.Boolean _isopcprotocolsupported;
		
		[System.Runtime.Serialization.DataMember(Name = "ControllerExist")]
		public JaldeMex.ProcessExpert.Topology.ControllerExist ControllerExist {
			get {
				return this._controllerexist;
			}
			internal set {
				// Compared with != so that reassigning the current value raises no ControllerExist
				// change event.
				if (this._controllerexist != value) {
					this._controllerexist = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ControllerExist"));
				}
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "ControllerSync")]
		public virtual JaldeMex.ProcessExpert.Topology.ControllerSync ControllerSync {
			get {
				return this._controllersync;
			}
			internal set {
				if (this._controllersync != value) {
					this._controllersync = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ControllerSync"));
				}
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "IsHotStandBy")]
		public bool IsHotStandBy {
			get {
				return this._ishotstandby;
			}
			internal set {
				if (this._ishotstandby != value) {
					this._ishotstandby = value;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsHotStandBy"));
				}
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "PlatformAlignment")]
		public virtual JaldeMex.ProcessExpert.Topology.ControllerPlatformAlignment PlatformAlignment {
			get {
				return this._platformalignment;
			}
			// Assigns without comparing or raising an event, so listeners are not told when
			// PlatformAlignment or IsOpcProtocolSupported changes.
			internal set {
				this._platformalignment = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "IsOpcProtocolSupported")]
		public virtual System.Boolean IsOpcProtocolSupported {
			get {
				return this._isopcprotocolsupported;
			}
			internal set {
				this._isopcprotocolsupported = value;
			}
		}
		
		public override void FlushEventsQueue() {
			base.FlushEventsQueue();
		}
		
		public override void Reload(System.Object newValue) {
			base.Reload(newValue);
			// A newValue that is null or not a ControllerBase leaves these five values untouched
			// after the base reload.
			JaldeMex.ProcessExpert.Topology.ControllerBase typedNewValue = newValue as JaldeMex.ProcessExpert.Topology.ControllerBase;
			if (typedNewValue != null) {
				this.ControllerExist = typedNewValue.ControllerExist;
				this.ControllerSync = typedNewValue.ControllerSync;
				// Going through the setters means only changed values fire events. For example, if
				// the current IsHotStandBy is false and the incoming value is true, one
				// IsHotStandBy event is raised; equal values raise nothing.
				this.IsHotStandBy = typedNewValue.IsHotStandBy;
				this.PlatformAlignment = typedNewValue.PlatformAlignment;
				this.IsOpcProtocolSupported = typedNewValue.IsOpcProtocolSupported;
			}
		}
		
		public override void OnDelete() {
			base.OnDelete();
		}
		
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
