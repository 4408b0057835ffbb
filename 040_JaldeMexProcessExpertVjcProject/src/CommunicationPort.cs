/*
 * Models a communication port record that holds a port number, an options string and the IoDevice
 * references that use the port. The scalar setters raise PropertyChanged only when the value
 * really differs. The lifecycle overrides keep the references collection in step: FlushEventsQueue
 * flushes it after the base queue, Reload applies changes from another CommunicationPort copy, and
 * OnDelete clears it before the base deletion.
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
 /// <summary><para>Communication port used by IO devices.</para></summary>
[DataContract(Name="CommunicationPort", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public class CommunicationPort : VjcRecord, IIdentifiable {
	 
	private string _portnumber;
	 
	private string _specialoptions;
	 
	private References<IoDevice> _iodevices;
	
	/// <summary><para>Number of the port.</para></summary>
	[DataMember(Name="PortNumber")]
	public string PortNumber {
		get { return _portnumber; }
		internal set {
				// String inequality compares contents, so reassigning an equal string, or null
				// over null, raises no PropertyChanged.
				if (_portnumber != value) {
					_portnumber = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PortNumber"));
				}
		}
	}

	/// <summary><para>Special options of the port.</para></summary>
	[DataMember(Name="SpecialOptions")]
	public string SpecialOptions {
		get { return _specialoptions; }
		internal set {
				if (_specialoptions != value) {
					_specialoptions = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SpecialOptions"));
				}
		}
	}

	/// <summary><para>IO devices using this port.</para></summary>
	[DataMember(Name="IoDevices")]
	public References<IoDevice> IoDevices {
		get { return _iodevices; }
		internal set {
				// Compares identity, not contents. Assigning a different References instance that
				// holds the same devices still raises a change.
				if (!ReferenceEquals(_iodevices, value)) {
					_iodevices = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IoDevices"));
				}
		}
	}


	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		// IoDevices is used without a null check, so it must be assigned before events are
		// flushed.
		IoDevices.FlushEventsQueue();
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
		// A newValue of any other type gives null here, and only the base reload takes effect.
		CommunicationPort value = newValue as CommunicationPort;
		if (value != null) {
			// Changes are applied to the existing collection instead of assigning value.IoDevices,
			// so this object keeps its own References instance.
			IoDevices.ApplyChanges(value.IoDevices);
			PortNumber = value.PortNumber;
			SpecialOptions = value.SpecialOptions;
		}
	}

	public override void OnDelete() {
		// Clears the device references first, then lets the base class finish the deletion.
		IoDevices.ClearReferences();
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
