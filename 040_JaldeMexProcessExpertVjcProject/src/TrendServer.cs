/*
 * Models a trend server service whose only state of its own is a startup Mode. The Mode setter
 * raises PropertyChanged only on a real change. Reload copies Mode from another TrendServer after
 * the base reload, so reloading an identical copy raises no event for Mode. Flushing, deletion and
 * relationship updates are passed straight to VjcService.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Contracts;
using JaldeMex.ProcessExpert.Core.ChangePropagation;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.PropertyContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Server of Trend data.</para></summary>
[DataContract(Name="TrendServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class TrendServer : VjcService, IIdentifiable  {
	 
	 
	private Mode _mode;
	
	 
	/// <summary><para>Reflects the processing mode of the object at project startup time with respect to the simulation system.</para></summary>
	[DataMember(Name="Mode")]
	public Mode Mode {
		get { return _mode; }
		internal set {
				// Mode is compared with !=, so assigning the current value does nothing and raises
				// no event.
				if (_mode != value) {
					_mode = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mode"));
				}
		}
	}


	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		 
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
		// Any other type of newValue leaves Mode unchanged; only the base reload applies.
		TrendServer value = newValue as TrendServer;
		if (value != null) {
			Mode = value.Mode;
			 
		}
	}

	public override void OnDelete() {
		 
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
