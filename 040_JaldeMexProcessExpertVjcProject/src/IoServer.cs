/*
 * Models an IO server service that owns three reference collections: all IO devices, a separate
 * NormalIoDevices list and the communication boards. It adds no scalar state. Its lifecycle
 * overrides treat the three collections the same way. Each one is flushed after the base queue,
 * updated from its counterpart in another IoServer copy on Reload, and cleared before the base
 * deletion. One-to-one relationships are left entirely to the base class.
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
 /// <summary><para>Server of I/O devices.</para></summary>
[DataContract(Name="IoServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class IoServer : VjcService, IIdentifiable  {
	 
	 
	private References<IoDevice> _iodevices;
	
	 
	/// <summary><para>Populates the list of I/O devices.</para></summary>
	[DataMember(Name="IoDevices")]
	public References<IoDevice> IoDevices {
		get { return _iodevices; }
		internal set {
				// Because of the identity comparison, a new References instance always raises
				// PropertyChanged, even if it holds the same devices.
				if (!ReferenceEquals(_iodevices, value)) {
					_iodevices = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IoDevices"));
				}
		}
	}

	/// <summary>
	/// A second collection of the same element type. Every override in this class updates it
	/// separately from IoDevices.
	/// </summary>
	private References<IoDevice> _normaliodevices;
	/// <summary>Getter for NormalIoDevices.</summary>
	[DataMember(Name="NormalIoDevices")]
	public References<IoDevice> NormalIoDevices {
		get { return _normaliodevices; }
		internal set {
				if (!ReferenceEquals(_normaliodevices, value)) {
					_normaliodevices = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NormalIoDevices"));
				}
		}
	}

	 
	private References<CommunicationBoard> _communicationboards;
	/// <summary>Getter for CommunicationBoards.</summary>
	[DataMember(Name="CommunicationBoards")]
	public References<CommunicationBoard> CommunicationBoards {
		get { return _communicationboards; }
		internal set {
				if (!ReferenceEquals(_communicationboards, value)) {
					_communicationboards = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CommunicationBoards"));
				}
		}
	}


	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		// All three collections are used without null checks, so each must be assigned before this
		// runs.
		IoDevices.FlushEventsQueue();
		NormalIoDevices.FlushEventsQueue();
		CommunicationBoards.FlushEventsQueue();
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
		IoServer value = newValue as IoServer;
		if (value != null) {
			// Each collection is updated in place from the matching collection of the other copy.
			// A newValue that is not an IoServer leaves all three untouched.
			IoDevices.ApplyChanges(value.IoDevices);
			NormalIoDevices.ApplyChanges(value.NormalIoDevices);
			CommunicationBoards.ApplyChanges(value.CommunicationBoards);
		}
	}

	public override void OnDelete() {
		// Clears references in the same order used for flushing and reloading, then lets the base
		// class finish the deletion.
		IoDevices.ClearReferences();
		NormalIoDevices.ClearReferences();
		CommunicationBoards.ClearReferences();
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
